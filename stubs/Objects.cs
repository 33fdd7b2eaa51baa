// Stand-in for the Unity engine's object model (Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform and the script attributes): only the members the game's scripts call.
// Messages, frames and destruction are run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type Required;

        public RequireComponent(Type required)
        {
            Required = required;
        }
    }

    /// <summary>
    /// A destroyed object equals null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = (object)a == null || a.Destroyed;
            var bNull = (object)b == null || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static Object Instantiate(Object original)
        {
            return Host.Copy(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Copy(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Copy(original, null, null);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Host.DestroyLater(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // This stub marks the root of the hierarchy even when given a child, unlike Unity,
            // which applies this only to root objects and warns otherwise.
            go.transform.Root.gameObject.Kept = true;
        }
    }

    public class Component : Object
    {
        internal GameObject Go;

        public GameObject gameObject { get { return Go; } }
        public Transform transform { get { return Go.transform; } }
        public override string name { get { return Go.name; } set { Go.name = value; } }
        public string tag { get { return Go.tag; } set { Go.tag = value; } }

        public bool CompareTag(string tag)
        {
            return Go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return Go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Go.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        /// <summary>
        /// Sends OnEnable or OnDisable when the change shows in an active object.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.Awoken && Go.activeInHierarchy && !Go.IsPrefab)
                {
                    Host.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool Kept;
        internal bool PrefabRoot;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { Go = this };
            Components.Add(transform);
            Host.Objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return ActiveSelf && (transform.Parent == null || transform.Parent.Go.activeInHierarchy); }
        }

        internal bool IsPrefab { get { return transform.Root.Go.PrefabRoot; } }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value) return;
            var was = activeInHierarchy;
            ActiveSelf = value;
            Host.ActivationChanged(this, was);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.Destroyed);
        }

        /// <summary>
        /// Looks at this object, then its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // This stub returns this object's own component even when the object is inactive,
            // unlike Unity, whose default search skips inactive objects, this one included.
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.Children.Where(c => c.Go.activeInHierarchy))
            {
                var found = child.Go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the types named by RequireComponent first.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.Required) == null) AddComponent(required.Required);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.Go = this;
            Components.Add(component);
            Host.Added(component);
            return component;
        }
    }

    /// <summary>
    /// Position, rotation about z and scale, local to the parent.
    /// </summary>
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 _localPosition;
        [SerializeField]
        private float _localAngle;
        [SerializeField]
        private Vector3 _localScale = Vector3.one;

        internal Transform Parent;
        internal readonly List<Transform> Children = new List<Transform>();

        internal Transform Root { get { return Parent == null ? this : Parent.Root; } }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Quaternion localRotation { get { return new Quaternion { Angle = _localAngle }; } set { _localAngle = value.Angle; } }

        public Vector3 lossyScale
        {
            get { return Parent == null ? _localScale : Vector3.Scale(Parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get
            {
                return Parent == null
                    ? _localPosition
                    : Parent.position + Parent.rotation * Vector3.Scale(Parent.lossyScale, _localPosition);
            }
            set
            {
                if (Parent == null)
                {
                    _localPosition = value;
                    return;
                }
                var local = new Quaternion { Angle = -Parent.rotation.Angle } * (value - Parent.position);
                var scale = Parent.lossyScale;
                _localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { Angle = (Parent == null ? 0f : Parent.rotation.Angle) + _localAngle }; }
            set { _localAngle = value.Angle - (Parent == null ? 0f : Parent.rotation.Angle); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent { get { return Parent; } set { SetParent(value, true); } }
        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Keeps the world position, rotation and scale, or else the local ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var was = Go.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            if (Parent != null) Parent.Children.Remove(this);
            Parent = parent;
            if (parent != null) parent.Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var parentScale = parent == null ? Vector3.one : parent.lossyScale;
                _localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
            Host.ActivationChanged(Go, was);
        }
    }
}
