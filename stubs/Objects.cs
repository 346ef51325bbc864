// Stand-in for Unity's UnityEngine (not the real engine): the scene's objects and components, the frame, input, time and
// cursor that the mod's scripts, the example and the tests call, behaving as Unity does where a job rests on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<GameObject> Doomed = new List<GameObject>();

        public virtual string name { get; set; }

        // Copies the object, its children and its components' public fields into a new active root.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The cast takes only a GameObject: a component passed in throws InvalidCastException
            // here, whereas Unity copies it. Public fields get the same references, so one
            // pointing into the original's hierarchy still points there, unlike Unity, which
            // remaps such references to the copy.
            GameObject copy = Copy((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.Components.Where(c => !(c is Transform)))
            {
                Component added = copy.AddComponent(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(added, field.GetValue(component));
                }
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)added).enabled = behaviour.enabled;
                }
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        // Takes effect at the end of the frame; between frames (a button's call) at once.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here, while Unity also takes a single component. No
            // OnDestroy is called, and a destroyed object does not compare equal to null as it
            // does in Unity.
            Doomed.Add((GameObject)obj);
            if (!PlayerLoop.InFrame)
            {
                DestroyDoomed();
            }
        }

        internal static void DestroyDoomed()
        {
            foreach (GameObject gameObject in Doomed)
            {
                gameObject.transform.parent = null;
                GameObject.Scene.RemoveAll(g => g.transform.root == gameObject.transform);
            }
            Doomed.Clear();
        }

        public static Object FindObjectOfType(Type type) => ActiveComponents().FirstOrDefault(type.IsInstanceOfType);

        // Newest object first, as Unity gives them.
        public static T[] FindObjectsOfType<T>() => ActiveComponents().OfType<T>().ToArray();

        static IEnumerable<Component> ActiveComponents() =>
            GameObject.Scene.AsEnumerable().Reverse().Where(g => g.activeInHierarchy).SelectMany(g => g.Components);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Scene.Add(this);
            AddComponent(typeof(Transform));
        }

        public Transform transform => (Transform)Components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        // Public string fields start as "" and public arrays empty, as Unity's inspector gives them.
        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls both on an active object
            // before AddComponent returns. The first call a script gets is Start in the next
            // Frame.
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(component) == null))
            {
                if (field.FieldType == typeof(string))
                {
                    field.SetValue(component, "");
                }
                else if (field.FieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            }
            Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            activeInHierarchy ? Components.OfType<T>().Concat(transform.Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray() : new T[0];

        // Calls the named method on every component of the object, as Unity's physics does with its trigger messages.
        public void SendMessage(string methodName, object value)
        {
            // An object with no such method is passed over silently, whereas Unity's SendMessage
            // logs an error by default when nothing receives it.
            foreach (Component component in Components.ToList())
            {
                PlayerLoop.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Started;
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
        public Rect rect;

        /// <summary>
        /// With no active object tagged MainCamera this throws NullReferenceException, whereas
        /// Unity gives null.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.Children.Remove(this);
                parentTransform = value;
                value?.Children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Transform Find(string name) => Children.FirstOrDefault(c => c.name == name);
        public IEnumerator GetEnumerator() => Children.GetEnumerator();
    }

    // Stand-in for what the game that loads the mod runs each frame; the host (example/, tests) calls it.
    public static class PlayerLoop
    {
        internal static bool InFrame;

        // Every enabled behaviour of an active object gets Start once before its first Update, then FixedUpdate and Update.
        public static void Frame(float deltaTime)
        {
            // deltaTime ignores Time.timeScale, and FixedUpdate runs once every frame even at
            // timeScale 0. Unity scales deltaTime, runs FixedUpdate by fixed steps and skips it
            // entirely when paused. LateUpdate is never called here.
            Time.deltaTime = deltaTime;
            InFrame = true;
            List<MonoBehaviour> behaviours = GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.Started && Runs(b)))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
            foreach (string method in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(Runs))
                {
                    Call(behaviour, method);
                }
            }
            InFrame = false;
            Object.DestroyDoomed();
            Input.Down.Clear();
        }

        // A new scene: no objects, no keys held, time running, cursor shown.
        public static void Clear()
        {
            GameObject.Scene.Clear();
            Input.Held.Clear();
            Time.timeScale = 1;
            Cursor.visible = true;
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        // An exception in a callback is written out, as Unity's console does, and the frame goes on.
        internal static void Call(Component component, string methodName, params object[] arguments)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                method?.Invoke(component, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Console.Error.WriteLine($"{exception.InnerException.GetType().Name} in {component.GetType().Name}.{methodName}: {exception.InnerException.Message}");
            }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> Held = new HashSet<string>(), Down = new HashSet<string>();

        /// <summary>
        /// Any name is accepted and an unknown one reads as false, whereas Unity throws
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) => Held.Contains(name);
        public static bool GetKeyDown(string name) => Down.Contains(name);

        // Stand-in only: the host presses a key (down in this frame) or lets it go.
        public static void SetKey(string name, bool pressed)
        {
            if (pressed && Held.Add(name))
            {
                Down.Add(name);
            }
            if (!pressed)
            {
                Held.Remove(name);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Random
    {
        static readonly System.Random Generator = new System.Random();

        public static int Range(int min, int max) => Generator.Next(min, max);
    }
}
