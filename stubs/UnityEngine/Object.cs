// Stand-in of the Unity engine: objects, game objects, components and scripts. Instantiate makes a
// deep copy of a hierarchy, Destroy takes effect at the end of the frame, and a destroyed object
// equals null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal readonly int id = ++lastId;
        private static int lastId;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Unlike Unity, where a destroyed object also Equals null, this compares references only,
        /// so it disagrees with == for destroyed objects.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => id;

        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original, null, false);
        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Instantiate(original, parent, false);
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays) => Engine.Instantiate(original, parent, worldPositionStays);
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>The first live script of that type on an active object of the loaded scenes, or null.</summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (T found in EngineHost.FindAll<T>())
                if (found.gameObject.activeInHierarchy)
                    return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal bool isAsset, keepOnLoad;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform), false);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.isAsset;

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent to the scripts here; the only effects are
        /// that coroutines stop and a first Awake runs.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            // As in the engine: a deactivated object stops its coroutines; one activated for the
            // first time wakes up.
            foreach (MonoBehaviour mb in Engine.Behaviours(this, false))
            {
                if (!value)
                    mb.routines.Clear();
                else if (!mb.awoken && Engine.CanAwake(mb.gameObject))
                    Engine.Call(mb, "Awake");
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), true);

        internal Component AddComponent(Type type, bool wake)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Exists(required.type.IsInstanceOfType))
                    AddComponent(required.type, wake);
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            // The name is copied only once, so renaming the game object later does not rename its
            // components, unlike Unity, where a component's name is always its object's.
            c.name = name;
            components.Add(c);
            if (wake && c is MonoBehaviour mb && Engine.CanAwake(this))
                Engine.Call(mb, "Awake");
            return c;
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                    received |= Engine.Call(mb, methodName);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && !go.IsAsset && go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        /// <summary>Starts the script's coroutine method of that name with one argument.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Begin((IEnumerator)method.Invoke(this, new[] { value }), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(routine) { methodName = methodName };
            routines.Add(coroutine);
            // Runs at once up to its first yield, as in the engine.
            coroutine.Step(this);
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            // As in the engine, a name stops only coroutines started by that name.
            routines.RemoveAll(routine => routine.methodName == methodName);
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        internal string methodName;
        internal int frame;
        internal float resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Due => Engine.frameCount > frame && Time.time >= resumeAt;

        internal void Step(MonoBehaviour owner)
        {
            if (!routine.MoveNext())
            {
                owner.routines.Remove(this);
                return;
            }
            frame = Engine.frameCount;
            // Any yield other than WaitForSeconds resumes on the next frame, so yielding a nested
            // Coroutine does not wait for it to finish, unlike Unity, which does.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
