// Stand-in for Unity's UnityEngine: objects, components and behaviours (only what the game's scripts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool keep;

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        /// <summary>
        /// The Transform lives only in this field and is never added to components, so
        /// GetComponent&lt;Transform&gt;() gives null in this stub, unlike Unity, where every
        /// GameObject carries a Transform component.
        /// </summary>
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }

        public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }

        public void SendMessage(string method) { SendMessage(method, null); }

        // Calls the method of that name on every component that has it, with the value if it takes one.
        public void SendMessage(string method, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (m == null) continue;
                received = true;
                Engine.guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }));
            }
            // A missing receiver only writes a plain log line in this stub, whereas Unity's
            // SendMessage by default reports it as an error.
            if (!received) Debug.Log("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.active && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.active && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public new string name { get { return gameObject.name; } }
        public Transform transform { get { return gameObject.transform; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class Collider : Component { }

    public class Camera : Component
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
                return cameras.Length > 0 ? cameras[0].GetComponent<Camera>() : null;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this, frame = Engine.frameCount };
            Engine.coroutines.Add(c);
            Engine.step(c);
            return c;
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int frame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
