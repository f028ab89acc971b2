// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// MonoBehaviour. Plain and headless, with only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsAlive { get { return !m_destroyed; } }

        // As in the engine, a destroyed object compares equal to null and reads as false.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && o.IsAlive;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = GameObject.Clone(source, null);
            copy.name = source.name + "(Clone)";
            foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Every behaviour in the copy gets Awake, inactive ones included, and none gets
                // OnEnable. Unity waits for an object to be active before sending Awake, and
                // follows it with OnEnable.
                EngineLoop.Awake(b);
            }
            if (original is Component)
            {
                return copy.GetComponent(original.GetType());
            }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        // Kept when the host loads a new scene (EngineLoop.LoadScene).
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).m_keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_keep;
        internal readonly bool m_asset;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_asset = asset;
            Attach(new Transform());
            if (!asset)
            {
                EngineLoop.s_objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!m_asset && c is MonoBehaviour)
            {
                EngineLoop.Awake((MonoBehaviour)c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return transform.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_components.Find(c => type.IsInstanceOfType(c));
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_active = value;
            if (was && !activeInHierarchy)
            {
                foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
                {
                    // Disabled behaviours get OnDisable too, and reactivation sends no OnEnable;
                    // Unity sends both messages only to enabled behaviours.
                    EngineLoop.Send(b, "OnDisable");
                }
            }
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.s_objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        // Instantiate's copy: a new scene object with the same hierarchy, the transforms' values and
        // each component's public fields (lists and arrays copied), as the engine's serializer does.
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_active = source.m_active;
            copy.tag = source.tag;
            Transform from = source.transform;
            copy.transform.m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(copy.transform);
            }
            copy.transform.localPosition = from.localPosition;
            copy.transform.localScale = from.localScale;
            copy.transform.eulerAngles = from.eulerAngles;
            for (int i = 1; i < source.m_components.Count; i++)
            {
                Component original = source.m_components[i];
                Component c = (Component)Activator.CreateInstance(original.GetType());
                // Only public fields are copied. Unity also copies [SerializeField] private
                // fields, and it points references into the source hierarchy at the copy's
                // objects.
                foreach (var field in original.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                {
                    object value = field.GetValue(original);
                    if (value is Array)
                    {
                        value = ((Array)value).Clone();
                    }
                    else if (value is IList && value.GetType().IsGenericType)
                    {
                        value = Activator.CreateInstance(value.GetType(), value);
                    }
                    field.SetValue(c, value);
                }
                copy.Attach(c);
            }
            foreach (Transform child in from.m_children)
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        internal override bool IsAlive
        {
            get { return !m_destroyed && !m_gameObject.m_destroyed; }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_gameObject.m_components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        // Self first, then the children depth first; inactive objects are left out unless asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.m_components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in t.m_children)
            {
                Collect(child, found, includeInactive);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            // As in the engine, a null routine throws.
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            EngineLoop.s_routines.RemoveAll(r => r.owner == this && r.routine == routine);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }
    }

    public class Coroutine
    {
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_euler;

        // A translation hierarchy: a child's world position is its parent's plus its own.
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent rotation and scale are ignored; in Unity the world position applies both.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return m_euler; }
            set { m_euler = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f)); }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (ReferenceEquals(m_parent, value))
                {
                    return;
                }
                Vector3 world = position;
                if (m_parent != null)
                {
                    m_parent.m_children.Remove(this);
                }
                m_parent = value;
                if (value != null)
                {
                    value.m_children.Add(this);
                }
                position = world;
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public Transform FindChild(string name)
        {
            return m_children.Find(c => c.name == name);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(Math.Min(index, m_parent.m_children.Count), this);
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude == 0f)
            {
                return;
            }
            float yaw = (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            eulerAngles = new Vector3(pitch, yaw, 0f);
        }
    }
}
