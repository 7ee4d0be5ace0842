// Stand-in for Unity's UnityEngine immediate-mode GUI: nothing is drawn; the last frame's labels, art and buttons
// are kept for the host, and a button is pressed when the click of the frame falls inside it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled = true;
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;

        static Rect onScreen(Rect r)
        {
            // Only the matrix's scale and translation are applied, so a rotated GUI.matrix puts
            // buttons elsewhere than Unity, which applies the whole matrix.
            return new Rect(r.x * matrix.scale.x + matrix.translation.x, r.y * matrix.scale.y + matrix.translation.y,
                r.width * matrix.scale.x, r.height * matrix.scale.y);
        }

        // As in Unity, the first enabled button under the click takes it.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = onScreen(position);
            Texture2D art = style.normal.background;
            Engine.buttons.Add(new KeyValuePair<string, Rect>(art != null ? art.name : text, r));
            if (!enabled || Engine.click == null || !r.Contains(Engine.click.Value)) return false;
            Engine.click = null;
            return true;
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            if (style.normal.background != null) DrawTexture(position, style.normal.background);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (text != string.Empty && !Engine.labels.Contains(text)) Engine.labels.Add(text);
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            if (image != null && !Engine.pictures.Contains(image.name)) Engine.pictures.Add(image.name);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            // The window function runs at once and the rect comes back unchanged; in Unity a
            // window moved with GUI.DragWindow returns its new rect.
            func(id);
            return clientRect;
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class RectOffset
    {
        public int top, right;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public TextAnchor alignment;
        public int fontSize;
        public bool wordWrap;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }
        public float left { get { return x; } }
        public float top { get { return y; } }

        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color red { get { return new Color(1, 0, 0); } }
    }
}
