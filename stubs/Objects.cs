// A plain stand-in for the Unity engine, not the engine: scene objects, components, the
// script lifecycle and the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Copies the original's components into a new scene object and runs their Awake.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only the original's own components are copied, shallowly, and its children are left
            // behind, unlike Unity, which copies the whole hierarchy.
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                copy.components.Add(c.CopyTo(copy));
            }
            copy.SetActive(original.activeSelf);
            // Awake runs even when the copy is inactive, while Unity waits until the object is
            // active.
            copy.Send("Awake", null);
            return copy;
        }

        /// <summary>
        /// Takes effect at once and sends no OnDestroy, while Unity destroys at the end of the
        /// frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (GameObject child in GameObject.scene.Where(o => o.transform.IsBelow(go.transform)).ToList())
                {
                    child.destroyed = true;
                    child.components.ForEach(c => c.destroyed = true);
                    GameObject.scene.Remove(child);
                }
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// The objects of the loaded scene, in the order they were made; prefabs stay out of it.
        /// </summary>
        internal static List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        readonly bool inScene;
        public readonly Transform transform;
        public string tag = "Untagged";
        public int layer;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name) : this(name, true)
        {
        }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                scene.Add(this);
            }
        }

        /// <summary>
        /// An object kept out of the scene until Instantiate copies it in.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// Only sets the flag, while Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (inScene && component is MonoBehaviour behaviour)
            {
                behaviour.Send("Awake", null);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Calls the method on every script of this object that declares it, private or not.
        /// </summary>
        internal void Send(string method, object argument)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (!destroyed)
                {
                    behaviour.Send(method, argument);
                }
            }
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.Where(o => o.activeInHierarchy && o.CompareTag(tag)).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Calls no Awake or OnEnable, unlike Unity's CreateInstance.
            return new T();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;

        /// <summary>
        /// Runs the routine to its next yield; false once it has ended.
        /// </summary>
        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            // Any yield other than WaitForSeconds resumes next frame. That includes a yielded
            // Coroutine, which Unity waits on until it finishes.
            wakeTime = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            return copy;
        }

        internal void Send(string method, object argument)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, method)] = info;
            }
            if (info != null)
            {
                Engine.Guard(() => info.Invoke(this, info.GetParameters().Length == 0 ? null : new[] { argument }));
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: it resets the game and runs frames.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Clears time, input and running state; the scene load that follows clears the objects.
        /// </summary>
        public static void Reset()
        {
            MonoBehaviour.coroutines.Clear();
            Physics.contacts.Clear();
            Time.Reset();
            Input.Feed(new string[0]);
            Input.Feed(new string[0]);
            Application.quitRequested = false;
        }

        /// <summary>
        /// One frame with the given keys held: Start, Update, coroutines, physics, then any load.
        /// </summary>
        public static void Frame(IEnumerable<string> keys)
        {
            Input.Feed(keys);
            Time.Advance();
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start", null);
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                b.Send("Update", null);
            }
            foreach (Coroutine c in MonoBehaviour.coroutines.ToList())
            {
                // Coroutines of an owner that is deactivated but not destroyed keep running here,
                // while Unity stops them when the object is deactivated.
                if (c.owner && Time.time < c.wakeTime)
                {
                    continue;
                }
                bool running = false;
                if (c.owner)
                {
                    Guard(() => running = c.Step());
                }
                if (!running)
                {
                    MonoBehaviour.coroutines.Remove(c);
                }
            }
            // Physics steps after Update and coroutines, and no FixedUpdate or LateUpdate is sent,
            // while Unity steps physics before Update.
            Physics.Step(Time.deltaTime);
            SceneManager.LoadPending();
        }

        /// <summary>
        /// As in the engine, a script's exception is logged and the frame goes on.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.Log((e is TargetInvocationException ? e.InnerException : e).ToString());
            }
        }
    }
}
