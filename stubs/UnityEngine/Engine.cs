// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): Unity cannot be had here.
// Objects, the hierarchy, components and behaviours, coroutines, time, input, the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    /// <summary>
    /// The log goes to the console, and editor and device hooks do nothing, while lifetimes,
    /// activation and coroutines are handed to Host.
    /// </summary>
    public class Object
    {
        internal string _name;
        internal bool _destroyed;
        // a component shares its object's name
        public string name
        {
            get { Component c = this as Component; return c != null && c._go != null ? c._go._name : _name; }
            set { Component c = this as Component; if (c != null && c._go != null) c._go._name = value; else _name = value; }
        }
        // at the end of the frame (or t seconds later)
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj != null) Host.DestroyLater(obj, Time.time + t); }
        public static Object Instantiate(Object original) { return Host.Clone(original); }
        // one scene that is never unloaded: nothing to keep
        public static void DontDestroyOnLoad(Object target) { }
        // false once destroyed
        public static implicit operator bool(Object exists) { return exists != null && !exists._destroyed; }
        // as in Unity, a destroyed object equals null
        public static bool operator ==(Object x, Object y) { return (object)x == (object)y || (object)y == null && x._destroyed || (object)x == null && y._destroyed; }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        internal Object Copy() { return (Object)MemberwiseClone(); }
        /// <summary>
        /// Uses the short type name, as in Cube (GameObject), whereas Unity prints the full name,
        /// as in Cube (UnityEngine.GameObject).
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public class Component : UnityEngine.Object
    {
        internal GameObject _go;
        public Transform transform { get { return _go._transform; } }
        public GameObject gameObject { get { return _go; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> list = new List<T>(); _go.Collect(list, includeInactive); return list.ToArray(); }
        // each frame while its object is active (Animation, Animator)
        internal virtual void Tick(float dt) { }
        // after Instantiate copied the fields: part what must not be shared with the original
        internal virtual void Cloned() { }
    }

    public class Behaviour : UnityEngine.Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                MonoBehaviour m = this as MonoBehaviour;
                if (m != null && m._awoken && _go._inScene && _go.activeInHierarchy) Host.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool isActiveAndEnabled { get { return _enabled && !_destroyed && _go.activeInHierarchy; } }
    }

    public class MonoBehaviour : UnityEngine.Behaviour
    {
        internal bool _awoken, _started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopRoutines(r => r._owner == this && r._routine == routine); }
        public void StopAllCoroutines() { Host.StopRoutines(r => r._owner == this); }
    }

    public sealed class GameObject : UnityEngine.Object
    {
        internal Transform _transform;
        internal List<Component> _components = new List<Component>();
        internal bool _active = true, _inScene;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            _name = name;
            _transform = new Transform();
            _transform._go = this;
            _components.Add(_transform);
            if (!Host._building)
            {
                _inScene = true;
                Host._objects.Add(this);
            }
        }
        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any integer is kept, whereas Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public string tag { get { return _tag; } set { _tag = value; } }
        public bool activeSelf { get { return _active; } }
        internal bool activeInHierarchy { get { return _active && (_transform._parent == null || _transform._parent._go.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (_inScene && was != activeInHierarchy) Host.Activate(this, value);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r._type) == null) AddComponent(r._type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (_inScene)
            {
                Host._components.Add(c);
                if (c is MonoBehaviour && activeInHierarchy) Host.Wake((MonoBehaviour)c);
            }
            return c;
        }
        internal Component GetComponent(Type type) { return _components.Find(type.IsInstanceOfType); }
        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T) return (T)(object)c;
            return default(T);
        }
        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false);
            return list.Count > 0 ? list[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false);
            return list.ToArray();
        }
        // depth first, this object first
        internal void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !_active) return;
            foreach (Component c in _components) if (c is T) list.Add((T)(object)c);
            foreach (Transform t in _transform._children) t._go.Collect(list, includeInactive);
        }
        // by name, or by path: "/a/b" from a root, "a/b" anywhere; active objects only
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            bool absolute = name.StartsWith("/");
            foreach (GameObject go in Host._objects)
            {
                if (go._name == parts[parts.Length - 1] && go.activeInHierarchy && Matches(go._transform._parent, parts, parts.Length - 2, absolute)) return go;
            }
            return null;
        }
        static bool Matches(Transform t, string[] parts, int i, bool absolute)
        {
            if (i < 0) return !absolute || t == null;
            return t != null && t._go._name == parts[i] && Matches(t._parent, parts, i - 1, absolute);
        }
    }

    public class Transform : UnityEngine.Component
    {
        internal Vector3 _pos, _scale = Vector3.one;
        internal Quaternion _rot = Quaternion.identity;
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 position
        {
            get { return _parent == null ? _pos : _parent.Point(_pos); }
            set { _pos = _parent == null ? value : _parent.InversePoint(value); }
        }
        public Vector3 localPosition { get { return _pos; } set { _pos = value; } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 localEulerAngles { get { return _rot.eulerAngles; } set { _rot = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 localScale { get { return _scale; } set { _scale = value; } }
        public Quaternion rotation
        {
            get { return _parent == null ? _rot : _parent.rotation * _rot; }
            set { _rot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Quaternion localRotation { get { return _rot; } set { _rot = value; } }
        internal Vector3 lossyScale { get { return _parent == null ? _scale : Vector3.Scale(_parent.lossyScale, _scale); } }

        // the world pose stays as it was
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                bool was = _go.activeInHierarchy;
                if (_parent != null) _parent._children.Remove(this);
                _parent = value;
                if (value != null) value._children.Add(this);
                position = pos;
                rotation = rot;
                _scale = value == null ? scale : Div(scale, value.lossyScale);
                if (_go._inScene && was != _go.activeInHierarchy) Host.Activate(_go, !was);
            }
        }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
        // in the object's own axes
        public void Rotate(float xAngle, float yAngle, float zAngle) { _rot = _rot * Quaternion.Euler(xAngle, yAngle, zAngle); }
        public void Rotate(Vector3 axis, float angle) { _rot = _rot * Quaternion.AngleAxis(angle, axis); }
        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        // local point to world, and back
        internal Vector3 Point(Vector3 p)
        {
            Vector3 v = _pos + _rot * Vector3.Scale(_scale, p);
            return _parent == null ? v : _parent.Point(v);
        }
        internal Vector3 InversePoint(Vector3 p)
        {
            Vector3 v = _parent == null ? p : _parent.InversePoint(p);
            return Div(Quaternion.Inverse(_rot) * (v - _pos), _scale);
        }
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : UnityEngine.YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    // a running routine: resumed once a frame after Update, or when what it waits for is over
    public sealed class Coroutine : UnityEngine.YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal Coroutine _wait;
        internal float _until;
        internal int _frame;
        internal bool _done;
    }

    public static class Time
    {
        internal static float _time, _delta;
        // scaled seconds
        public static float time { get { return _time; } }
        public static float deltaTime { get { return _delta; } }
        public static float timeScale { get; set; } = 1;
    }

    // what the host set
    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mousePosition; } }
        public static bool GetMouseButton(int button) { return Host.mouseButtons[button]; }
        // pressed in this frame
        public static bool GetMouseButtonDown(int button) { return Host._down[button]; }
        /// <summary>
        /// An axis the host never set reads 0 here, whereas Unity throws for an axis that is not
        /// set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return Host.axes.TryGetValue(axisName, out v) ? v : 0; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to the standard console, with an Error: or Warning: prefix, instead of to Unity's
        /// log and console window.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        // pauses Unity's editor: no editor here
        public static void Break() { }
    }

    // drawing aids of the editor: no effect
    public sealed class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class Handheld
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which vibrates a handheld device.
        /// </summary>
        public static void Vibrate() { }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    // AddComponent adds the required one first
    public sealed class RequireComponent : System.Attribute
    {
        internal Type _type;
        public RequireComponent(Type requiredComponent) { _type = requiredComponent; }
    }

    // editor menus: no effect; a context menu item names the method that the host's `menu` runs
    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ContextMenu : System.Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
    }
}
