// Stand-in for Unity's UnityEngine: the player loop (scenes, frames, time, input) and the engine's services
// that the game's scripts call. Engine is not Unity API: it is the handle through which the host drives the loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> buildScene;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<string> events = new List<string>();
        public static List<string> labels = new List<string>();
        public static List<string> pictures = new List<string>();
        public static List<KeyValuePair<string, Rect>> buttons = new List<KeyValuePair<string, Rect>>();
        public static bool quit;
        public static int frameCount;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingLevel;
        internal static Vector2? click;
        internal static bool mouseDown, mouseHeld;
        internal static Vector2 mousePoint;
        internal static KeyCode keyUp = KeyCode.None;

        public static void record(string e) { events.Add(e); }

        // Input of the next frame: a click (press and GUI click at a point), a held or moved press, a key.
        public static void press(float x, float y, bool down, bool guiClick)
        {
            mouseHeld = true; mouseDown = down; mousePoint = new Vector2(x, y);
            click = guiClick ? mousePoint : (Vector2?)null;
        }

        public static void key(KeyCode k) { keyUp = k; }

        // Drops every object and coroutine and the prefs read, as a new run of the app would find them (prefs come again from the file).
        public static void reset()
        {
            objects.Clear(); coroutines.Clear(); events.Clear();
            pendingLevel = null; quit = false; Time.timeScale = 1; Application.loadedLevelName = string.Empty;
            PlayerPrefs.reload();
        }

        public static void frame()
        {
            frameCount++;
            Time.advance();
            List<MonoBehaviour> live = behaviours();
            foreach (MonoBehaviour b in live) if (!b.started && alive(b)) { b.started = true; call(b, "Start"); }
            foreach (MonoBehaviour b in live) if (alive(b)) call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (c.frame != frameCount && alive(c.owner)) step(c);
            coroutines.RemoveAll(c => c.done || !alive(c.owner));
            labels.Clear(); pictures.Clear(); buttons.Clear();
            foreach (MonoBehaviour b in behaviours())
            {
                if (!b.started || !alive(b)) continue;
                GUI.enabled = true; GUI.color = Color.white; GUI.matrix = Matrix4x4.identity;
                // OnGUI runs once a frame here, after Update and the coroutines; Unity calls it
                // several times a frame, once for each GUI event such as layout and repaint.
                call(b, "OnGUI");
            }
            click = null; mouseDown = false; mouseHeld = false; keyUp = KeyCode.None;
            if (pendingLevel != null) load();
            Debug.flush();
        }

        static List<MonoBehaviour> behaviours()
        {
            return objects.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static bool alive(Component c) { return !c.gameObject.destroyed && c.gameObject.active; }

        static void load()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject o in objects.Where(o => !o.keep).ToList())
            {
                foreach (Component c in o.components) call(c, "OnDestroy");
                o.destroyed = true;
                objects.Remove(o);
            }
            Application.loadedLevelName = name;
            if (!Application.levels.Contains(name)) Application.levels.Add(name);
            record("scene " + name);
            if (buildScene != null) buildScene(name);
        }

        internal static void step(Coroutine c)
        {
            object current = c.routine.Current;
            if (current is Coroutine && !((Coroutine)current).done) return;
            c.done = true;
            guard(() => c.done = !c.routine.MoveNext());
        }

        internal static void call(Component c, string method)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (m != null) guard(() => m.Invoke(c, null));
        }

        // Like Unity, an exception in a script is logged and the loop goes on; the host shows it as an event.
        internal static void guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                record("error " + inner.GetType().Name + ": " + inner.Message);
                Debug.Log(inner.ToString());
            }
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        public static string loadedLevelName = string.Empty;
        internal static List<string> levels = new List<string>();
        /// <summary>
        /// Unity gives the scene's index in the build settings; here it is the scene's place in the
        /// order scenes were first loaded, so the first scene loaded is 0.
        /// </summary>
        public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }
        public static int targetFrameRate;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return "/storage/sdcard0/Android/data/com.melrotia.traincrisis.mm/files"; } }

        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static void Quit() { PlayerPrefs.Save(); Engine.quit = true; Engine.record("quit"); }

        /// <summary>
        /// Nothing opens: the address is only recorded as an event, where Unity would hand it to
        /// the system.
        /// </summary>
        public static void OpenURL(string url) { Engine.record("url " + url); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        static double real, scaled;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)scaled; } }
        public static float realtimeSinceStartup { get { return (float)real; } }

        internal static void advance()
        {
            real += 1.0 / 30;
            // Every frame counts as exactly 1/30 s of real time, scaled by timeScale, whatever the
            // wall clock did; Unity measures the real frame time.
            deltaTime = timeScale / 30f;
            scaled += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is always 1280x720 here, whatever the window; Unity reports the actual screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode { None, Escape, Home, Menu }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseHeld; }
        public static Vector3 mousePosition { get { return new Vector3(Engine.mousePoint.x, Screen.height - Engine.mousePoint.y, 0); } }
        public static bool GetKeyUp(KeyCode key) { return Engine.keyUp == key; }
    }

    public static class Debug
    {
        static StreamWriter log;

        public static void Log(object message)
        {
            if (log == null)
                log = new StreamWriter(new FileStream(Path.Combine(AppContext.BaseDirectory, "Player.log"), FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            log.WriteLine(message);
        }

        internal static void flush() { if (log != null) log.Flush(); }
    }

    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
    }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    // Art is not shipped: what the Resources folder lacks comes back as a blank placeholder named by its path.
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) };
            // Unity gives null for a missing asset. Here an untyped or texture load never does,
            // any audio path gives a clip, and a found file always comes back as a TextAsset.
            if (type == null || typeof(Texture).IsAssignableFrom(type)) return new Texture2D { name = path };
            return null;
        }
    }

    // Kept, as on a phone, from one start to the next: in the file PlayerPrefs beside the program, a line a value.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs");
        static Dictionary<string, object> loaded;

        static Dictionary<string, object> prefs
        {
            get
            {
                if (loaded != null) return loaded;
                loaded = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split(new[] { '\t' }, 3)))
                        loaded[line[1]] = line[0] == "int" ? (object)int.Parse(line[2]) : line[2];
                return loaded;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void Save() { File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "int\t" : "string\t") + p.Key + "\t" + p.Value)); }

        // A new run reads the file again.
        internal static void reload() { loaded = null; }
    }

    public class AudioSource : Component
    {
        public void Play() { heard(gameObject.name); }
        public void Play(ulong delay) { Play(); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { heard(clip.name); }

        // A paused listener or one at volume 0 hears nothing.
        static void heard(string sound) { if (!AudioListener.pause && AudioListener.volume > 0) Engine.record("sound " + sound); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-phone-0001"; } }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same numbers; Unity seeds its generator
        /// differently on each run.
        /// </summary>
        static System.Random random = new System.Random(1);

        public static int Range(int min, int max) { return random.Next(min, max); }
    }
}
