// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform, RectTransform and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Prefabs.Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Prefabs.Instantiate(original, null);
            var t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.components.OfType<T>().FirstOrDefault(c => c && ((Component)(Object)c).gameObject.activeInHierarchy);
    }

    public class ScriptableObject : Object { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPrefab, keptOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isPrefab = Prefabs.loading;
            if (!isPrefab) Engine.roots.Add(this);
            AddComponent<RectTransform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && components.Count > 0) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!isPrefab) Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => (c as Component));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Walk(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Walk(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(c, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                // Setting false calls no OnDisable in this stub, while Unity calls OnDisable on a
                // behaviour that is disabled while active.
                if (value && awoken && gameObject.activeInHierarchy) Engine.Call(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, time = Time.time + time });
        public void CancelInvoke() => Engine.invokes.RemoveAll(p => p.owner == (object)this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine, frame = Time.frameCount };
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local values.</summary>
        public Transform parent
        {
            get => m_parent;
            set
            {
                // Unity's parent setter keeps the world position and changes the local values
                // instead; this one moves the object when the new parent sits elsewhere.
                if (m_parent == value) return;
                if (m_parent != null) m_parent.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                bool was = gameObject.activeInHierarchy;
                m_parent = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.isPrefab) Engine.roots.Add(gameObject);
                Engine.ActiveChanged(gameObject, was);
            }
        }

        public Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Private here; Unity exposes lossyScale as a public read-only property.
        /// </summary>
        Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition);
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                var s = m_parent.lossyScale;
                var p = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// <summary>Finds a child by name, or a descendant by a path of names split by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    /// <summary>Every transform here is a RectTransform; the UI values are plain.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;
        /// <summary>
        /// Unity's attribute also has a parameterless constructor that gives AfterSceneLoad; this
        /// stub demands a load type.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
