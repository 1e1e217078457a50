// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform: the members that the game calls, with the Unity behaviour that it relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene as plain lists: each new GameObject adds itself to the engine's object and
    /// root lists, and components live in their object's list. Transform moves itself between its
    /// parent's children and the roots. Unlike Unity, scripts get no OnEnable or OnDisable, and
    /// Awake runs at once even on inactive objects.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            // Anything but a GameObject throws InvalidCastException here; Unity also clones
            // components and assets.
            GameObject source = (GameObject)original;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>
        /// Clones a GameObject with its children and components, then wakes its scripts.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = source.CloneTree(position - source.transform.position);
            clone.name = source.name + "(Clone)";
            clone.transform.rotation = rotation;
            // Inactive clones are woken too, unlike Unity, which waits for activation to call
            // Awake.
            foreach (MonoBehaviour script in clone.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Engine.Wake(script);
            }
            return clone;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.destroys.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Inactive objects are included, unlike Unity's FindObjectsOfType, which skips them.
            return Engine.objects.SelectMany(o => type == typeof(GameObject) ? new Object[] { o } : o.components.Where(type.IsInstanceOfType).Cast<Object>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.roots.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Adds the components that RequireComponent names first; a script's Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent need in typeof(T).GetCustomAttributes<RequireComponent>(true))
            {
                if (components.All(c => !need.type.IsInstanceOfType(c)))
                {
                    Attach((Component)Activator.CreateInstance(need.type));
                }
            }
            T component = Activator.CreateInstance<T>();
            Attach(component);
            if (component is MonoBehaviour script)
            {
                Engine.Wake(script);
            }
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive children count here, unlike Unity, whose overload without an argument skips
            // them.
            return GetComponentsInChildren<T>(true).FirstOrDefault();
        }

        /// <summary>
        /// Depth first, this object included.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeSelf)
            {
                return new T[0];
            }
            IEnumerable<T> found = components.OfType<T>();
            foreach (Transform child in transform.children)
            {
                found = found.Concat(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        /// <summary>
        /// Calls the method on each script of the object, as Unity and Android's UnitySendMessage do.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is passed over silently, while Unity logs an error for a
            // message with no receiver.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, value);
            }
        }

        /// <summary>
        /// The newest live object of that name, active or not.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A name with slashes is matched whole, not read as a path as in Unity, which also
            // skips inactive objects.
            return Engine.objects.LastOrDefault(o => o.name == name);
        }

        internal GameObject CloneTree(Vector3 shift)
        {
            GameObject clone = new GameObject(name) { activeSelf = activeSelf };
            clone.transform.position = transform.position + shift;
            clone.transform.rotation = transform.rotation;
            clone.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                clone.Attach(component.Clone());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(shift).transform.parent = clone.transform;
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual Component Clone()
        {
            // A shallow copy: references to objects in the copied tree still point to the
            // originals, where Unity's Instantiate points them at the clones.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield, then each frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.routine == routine))
            {
                coroutine.stopped = true;
            }
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.started = false;
            clone.coroutines = new List<Coroutine>();
            return clone;
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float until;
        int resumeFrame;
        internal bool stopped;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool done => stopped || stack.Count == 0;

        /// <summary>
        /// Resumes the routine when what it yielded is over: null, the next frame; WaitForSeconds,
        /// its time; AsyncOperation, isDone. A yielded IEnumerator runs nested at once.
        /// </summary>
        internal void Step()
        {
            while (!done)
            {
                if (Engine.frame < resumeFrame || Engine.time < until - 0.0001f || waitingFor is AsyncOperation op && !op.isDone)
                {
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    stopped = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                resumeFrame = Engine.frame + 1;
                until = waitingFor is WaitForSeconds wait ? Engine.time + wait.seconds : 0f;
                return;
            }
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

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        /// <summary>
        /// World position: a parent does not move its children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                siblings.Remove(this);
                parentTransform = value;
                siblings.Add(this);
            }
        }

        internal List<Transform> siblings => parentTransform != null ? parentTransform.children : Engine.roots;

        public int GetSiblingIndex()
        {
            return siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }
    }
}
