// Stand-in du moteur Unity (voir README.md) : objets, GameObject, composants, Transform et comportements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_name;
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = (object)_a == null || _a.m_destroyed;
            bool bNull = (object)_b == null || _b.m_destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
        public static implicit operator bool(Object _o) { return _o != null; }
        public override bool Equals(object _o) { return _o is Object o ? this == o : (_o == null && m_destroyed); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object _o) { Destroy(_o, 0f); }
        public static void Destroy(Object _o, float _t) { if (_o != null) Runtime.ScheduleDestroy(_o, _t); }

        /// <summary>
        /// A component or child object moves its whole root object into the persistent scene here,
        /// while Unity accepts only root objects and warns without moving anything.
        /// </summary>
        public static void DontDestroyOnLoad(Object _o)
        {
            GameObject go = _o as GameObject ?? (_o as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.m_scene = Runtime.DontDestroyScene;
        }

        internal virtual void OnDestroyed() { m_destroyed = true; }

        public static T Instantiate<T>(T _original) where T : Object { return (T)Runtime.Clone(_original, null, null, null); }
        public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return (T)Runtime.Clone(_original, _parent, null, null); }
        public static T Instantiate<T>(T _original, Vector3 _pos, Quaternion _rot) where T : Object { return (T)Runtime.Clone(_original, null, _pos, _rot); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type _type) { return FindObjectsOfType(_type).FirstOrDefault(); }

        public static Object[] FindObjectsOfType(Type _type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Runtime.GameObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (_type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.m_components)
                {
                    if (_type.IsInstanceOfType(c))
                        found.Add(c);
                }
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type _type)
        {
            ConstructorInfo ctor = _type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            ScriptableObject so = (ScriptableObject)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(_type));
            so.name = "";
            Runtime.Call(so, "Awake");
            Runtime.Call(so, "OnEnable");
            return so;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal SceneData m_scene;
        internal bool m_isPrefab;
        private bool m_activeSelf = true;
        private Transform m_transform;

        /// <summary>
        /// Any string is taken as a tag here, and CompareTag is plain string equality, unlike
        /// Unity, which reports an error for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity allows layers 0 to 31 only and reports an error
        /// otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            m_scene = Runtime.ActiveScene;
            Runtime.GameObjects.Add(this);
            bool rect = _components.Contains(typeof(RectTransform));
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            foreach (Type t in _components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
            }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return !m_destroyed && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool _value)
        {
            if (_value == m_activeSelf)
                return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = _value;
            if (wasActive != activeInHierarchy)
                Runtime.HierarchyActivationChanged(this, !wasActive);
        }

        public bool active { get { return m_activeSelf; } set { SetActive(value); } }

        public bool CompareTag(string _tag) { return tag == _tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type _type)
        {
            foreach (RequireComponent req in _type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (t != null && !t.IsAbstract && GetComponent(t) == null)
                        AddComponent(t);
                }
            }
            if (_type == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(_type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Runtime.ComponentAdded(c);
            return c;
        }

        private void ReplaceTransform(Transform _new)
        {
            Transform old = m_transform;
            _new.m_gameObject = this;
            _new.CopyFrom(old);
            m_components[m_components.IndexOf(old)] = _new;
            m_transform = _new;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type _type) { return m_components.FirstOrDefault(c => _type.IsInstanceOfType(c) && !c.m_destroyed); }
        public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool _includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(_includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool _includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, _includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject _go, bool _includeInactive, List<T> _found)
        {
            if (!_includeInactive && !_go.activeInHierarchy)
                return;
            _found.AddRange(_go.GetComponents<T>());
            foreach (Transform child in _go.transform.m_children.ToArray())
                CollectInChildren(child.gameObject, _includeInactive, _found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && t.gameObject.activeInHierarchy)
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string _method, object _value = null)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour)
                    Runtime.Call(c, _method, _value);
            }
        }

        /// <summary>
        /// The argument is compared as a whole name, so "a/b" only matches an object literally
        /// named so, unlike Unity, which reads a slash as a hierarchy path.
        /// </summary>
        public static GameObject Find(string _name)
        {
            return Runtime.GameObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == _name);
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            Runtime.GameObjects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string _tag) { return m_gameObject.tag == _tag; }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type _type) { return m_gameObject.GetComponent(_type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool _includeInactive) { return m_gameObject.GetComponentInChildren<T>(_includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool _includeInactive) { return m_gameObject.GetComponentsInChildren<T>(_includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string _method, object _value = null) { m_gameObject.SendMessage(_method, _value); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        internal virtual void CopyValues(Transform _other)
        {
            m_localPosition = _other.m_localPosition;
            m_localRotation = _other.m_localRotation;
            m_localScale = _other.m_localScale;
        }

        internal void CopyFrom(Transform _other)
        {
            m_localPosition = _other.m_localPosition;
            m_localRotation = _other.m_localRotation;
            m_localScale = _other.m_localScale;
            m_parent = _other.m_parent;
            if (m_parent != null)
                m_parent.m_children[m_parent.m_children.IndexOf(_other)] = this;
            foreach (Transform child in _other.m_children)
            {
                child.m_parent = this;
                m_children.Add(child);
            }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform _parent) { SetParent(_parent, true); }
        public void DetachChildren() { foreach (Transform child in m_children.ToArray()) child.SetParent(null); }

        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_parent != null)
            {
                // Un enfant détaché garde la scène de son objet racine
                gameObject.m_scene = root.gameObject.m_scene;
                m_parent.m_children.Remove(this);
            }
            m_parent = _parent;
            if (_parent != null)
                _parent.m_children.Add(this);
            if (_worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
                m_localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (wasActive != gameObject.activeInHierarchy)
                Runtime.HierarchyActivationChanged(gameObject, !wasActive);
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int _index) { return m_children[_index]; }
        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }
        // Cherche par nom parmi les enfants, ou par chemin "a/b"
        public Transform Find(string _name)
        {
            Transform current = this;
            foreach (string part in _name.Split('/'))
            {
                current = current?.m_children.FirstOrDefault(c => c.name == part);
            }
            return current;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value.normalized; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

        public Vector3 TransformPoint(Vector3 _p) { return position + rotation * Vector3.Scale(lossyScale, _p); }
        public Vector3 TransformDirection(Vector3 _d) { return rotation * _d; }

        public Vector3 InverseTransformPoint(Vector3 _p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (_p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x != 0f ? local.x / s.x : 0f, s.y != 0f ? local.y / s.y : 0f, s.z != 0f ? local.z / s.z : 0f);
        }

        public void Rotate(Vector3 _euler) { localRotation = m_localRotation * Quaternion.Euler(_euler); }
        public void Rotate(Vector3 _axis, float _angle) { Rotate(_axis, _angle, Space.Self); }

        public void Rotate(Vector3 _axis, float _angle, Space _space)
        {
            if (_space == Space.Self)
                localRotation = m_localRotation * Quaternion.AngleAxis(_angle, _axis);
            else
                rotation = Quaternion.AngleAxis(_angle, _axis) * rotation;
        }

        public void RotateAround(Vector3 _point, Vector3 _axis, float _angle)
        {
            Quaternion q = Quaternion.AngleAxis(_angle, _axis);
            position = _point + q * (position - _point);
            rotation = q * rotation;
        }

        // Ancienne forme : autour d'un axe du monde passant par l'objet, angle en radians
        public void RotateAround(Vector3 _axis, float _angle) { Rotate(_axis, _angle * Mathf.Rad2Deg, Space.World); }

        public void LookAt(Transform _target) { LookAt(_target.position); }

        public void LookAt(Vector3 _target)
        {
            if ((_target - position).sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(_target - position);
        }
    }

    public enum Space { World, Self }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value == m_enabled)
                    return;
                m_enabled = value;
                Runtime.EnabledChanged(this);
            }
        }

        internal void SetEnabledSilently(bool _value) { m_enabled = _value; }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_live;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Coroutine co = new Coroutine(this, _routine);
            m_coroutines.Add(co);
            Runtime.Coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string _method)
        {
            MethodInfo m = Runtime.Method(GetType(), _method);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
        }

        public void StopCoroutine(Coroutine _co)
        {
            if (_co != null)
                _co.Stop();
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (co.m_root == _routine)
                    co.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray())
                co.Stop();
        }
    }

    // Les attributs de l'éditeur : sans effet à l'exécution
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string _tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float _min, float _max) { } }
    [AttributeUsage(AttributeTargets.All)] public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type _type) { m_Type0 = _type; }
        public RequireComponent(Type _type0, Type _type1) { m_Type0 = _type0; m_Type1 = _type1; }
    }
}
