// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, the
// serialization attributes and Instantiate/Destroy. Unity cannot run here, so this plain library
// takes its place; only what the scripts and the example call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { }

    public class Object
    {
        internal bool destroyed;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true);

        // Takes effect at the end of the frame, or t seconds later.
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        internal virtual Object CloneSelf() => (Object)MemberwiseClone();

        static Object Clone(Object original, Transform parent, bool hasParent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneSelf();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.deferLifecycle++;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        Serialization.CopyFields(from, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                Transform t = root.transform, s = source.transform;
                if (hasParent) t.SetParent(parent, false);
                else { t.position = s.position; t.rotation = s.rotation; }
            }
            finally { Engine.deferLifecycle--; }
            Engine.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.CopyState(source);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponentSilently(c.GetType());
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    // Copies the fields that the engine serializes: public or [SerializeField], and not
    // [NonSerialized]. References to objects inside the copied hierarchy point at the copies.
    static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) copy.Add(CloneValue(e, map));
                    return copy;
            }
            Type type = v.GetType();
            // A reference to a class without [Serializable] is handed to the copy as the same
            // object here, unlike Unity, which does not serialize such a field, so Instantiate
            // leaves the copy with whatever its own field initializer gives.
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            object clone = Activator.CreateInstance(type, true);
            CopyFields(v, clone, map);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool m_Active = true;
        string m_Tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Register(this);
            foreach (var t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws a UnityException when
        /// the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Engine.Refresh(this);
        }

        internal void CopyState(GameObject from) { m_Active = from.m_Active; m_Tag = from.m_Tag; layer = from.layer; }

        void Attach(Component c) { c.m_GameObject = this; components.Add(c); }

        internal Component AddComponentSilently(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = AddComponentSilently(type);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        // Calls the named method on every MonoBehaviour of this object that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        /// <summary>
        /// Read-only in this stub, unlike Unity, where Component.tag can also be set and sets the
        /// tag of its GameObject.
        /// </summary>
        public string tag => m_GameObject.tag;
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                OnEnabledChanged();
                Engine.Refresh(gameObject);
            }
        }
        internal virtual void OnEnabledChanged() { }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal float resumeAt;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
