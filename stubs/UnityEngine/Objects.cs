/*
 * Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
 * Behaviour, MonoBehaviour, Transform, RectTransform, ScriptableObject and the script attributes):
 * only the members the game calls, with Unity's semantics where the game depends on them. The
 * life cycle and the frame loop are driven by StandIn.Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            // Any two dead objects compare equal here; Unity compares two destroyed objects that
            // are not null by instance id, so distinct ones stay unequal.
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            // Marks the root of the target's hierarchy here; Unity applies DontDestroyOnLoad only
            // to root objects and warns for the others.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Engine.Instantiate(original, position, rotation);
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Find(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Find(typeof(T)).Cast<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool isPrefab;
        bool _active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isPrefab = Engine.buildingPrefab;
            bool rect = components.Any(t => t == typeof(RectTransform));
            AddComponentInternal(rect ? new RectTransform() : new Transform());
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_active || isPrefab || destroyed) return false;
                Transform p = transform.parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal void AddComponentInternal(Component c)
        {
            c._go = this;
            components.Add(c);
        }

        /// <summary>
        /// RequireComponent attributes are not honoured here; Unity adds the required components to
        /// the object first.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            AddComponentInternal(c);
            Engine.Refresh(this);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !((Component)(object)c).destroyed); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>Self first, then the children depth first; only active objects.</summary>
        internal IEnumerable<GameObject> ActiveTree()
        {
            if (!activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.ActiveTree()) yield return go;
            }
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return ActiveTree().SelectMany(go => go.GetComponents<T>()).ToArray(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any string is accepted as a tag here; Unity throws for a tag that is not defined in
            // the project's tag settings.
            return Engine.Find(typeof(GameObject)).Cast<GameObject>().Where(g => g.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }

        public bool CompareTag(string tag) { return _go.CompareTag(tag); }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!ReferenceEquals(_go, null)) Engine.Refresh(_go);
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool isOn;
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();
        [NonSerialized] internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            if (Engine.Advance(c)) routines.Add(c);
            return c;
        }

        public void StopAllCoroutines() { routines.Clear(); }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke() { invokes.Clear(); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Transform _parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this);
                _parent = value;
                if (!ReferenceEquals(value, null)) value.children.Add(this);
                position = pos;
                rotation = rot;
                Vector3 ps = ReferenceEquals(_parent, null) ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                Engine.Refresh(gameObject);
            }
        }

        public Transform root { get { return ReferenceEquals(_parent, null) ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(_parent, null) ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(_parent, null) ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = ReferenceEquals(_parent, null) ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(_parent, null) ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = ReferenceEquals(_parent, null) ? value : Quaternion.Euler(0, 0, value.angle - _parent.rotation.angle); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Euler(0, 0, -rotation.angle) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Euler(0, 0, localRotation.angle + eulers.z); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here; Unity's TooltipAttribute keeps it in its tooltip field for the
        /// Inspector.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are dropped here; Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
