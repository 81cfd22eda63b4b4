// Stand-in for the Unity engine: the host's side, what the player program (Unity there, example/ and the tests
// here) does to run the game: load the resources folder, step frames, pass the mouse and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        // folder that Resources.Load reads (SKY/Resources)
        public static string resourcesPath;
        // the mouse in screen pixels (origin bottom left, as Unity), buttons 0 left, 1 right, 2 middle
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        // Input.GetAxis values ("Mouse X", "Mouse Y", "Mouse ScrollWheel")
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int screenWidth = 960, screenHeight = 640;
        // unscaled seconds since the start
        public static float realTime;
        // each frame after the behaviours' Update, with the unscaled frame time (tween libraries hook here)
        public static event Action<float> frameEvent;

        // the scene: its objects and their components in the order they came
        internal static List<GameObject> _objects = new List<GameObject>();
        internal static List<Component> _components = new List<Component>();
        static List<Coroutine> _routines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        // objects made while set are templates (prefabs, clones being built), outside the scene
        internal static bool _building;
        internal static bool[] _down = new bool[3];
        static bool[] _last = new bool[3];
        static int _frame;

        // one frame of the given seconds: time, input edges, Start/Update/coroutines/LateUpdate, frameEvent,
        // destroys due at the end of the frame
        public static void Step(float seconds)
        {
            _frame++;
            realTime += seconds;
            Time._delta = seconds * Time.timeScale;
            Time._time += Time._delta;
            for (int i = 0; i < 3; i++)
            {
                _down[i] = mouseButtons[i] && !_last[i];
                _last[i] = mouseButtons[i];
            }
            Component[] list = _components.ToArray();
            foreach (Component c in list)
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && !m._started && m.isActiveAndEnabled)
                {
                    m._started = true;
                    Call(m, "Start");
                }
            }
            // No FixedUpdate is sent in this frame, unlike Unity, which calls it on behaviours at
            // its fixed time step alongside the Update loop.
            Physics.Triggers();
            // Only OnMouseDown is sent here, on the frame the left button goes down; Unity also
            // sends OnMouseUp, OnMouseDrag, OnMouseEnter, OnMouseOver and OnMouseExit, none of
            // which this step sends.
            if (_down[0]) MouseDown();
            foreach (Component c in list)
            {
                if (c._destroyed || !c._go.activeInHierarchy) continue;
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null) c.Tick(Time.deltaTime);
                else if (m._started && m._enabled) Call(m, "Update");
            }
            foreach (Coroutine r in _routines.ToArray())
            {
                if (!r._done && r._frame != _frame && (r._wait == null || r._wait._done) && Time.time >= r._until) Resume(r);
            }
            foreach (Component c in list)
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m._started && m.isActiveAndEnabled) Call(m, "LateUpdate");
            }
            if (frameEvent != null)
            {
                foreach (Action<float> handler in frameEvent.GetInvocationList())
                {
                    try { handler(seconds); }
                    catch (Exception e) { Debug.LogError(e); }
                }
            }
            List<KeyValuePair<Object, float>> due = _destroys.FindAll(d => d.Value <= Time.time);
            _destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
        }

        // destroys every object and sets time and input back to zero (between tests)
        public static void Reset()
        {
            // Objects and components are only marked destroyed, with no OnDisable or OnDestroy,
            // unlike Unity's scene unload, which sends both to awoken behaviours.
            foreach (GameObject go in _objects) go._destroyed = true;
            foreach (Component c in _components) c._destroyed = true;
            _objects.Clear();
            _components.Clear();
            _routines.Clear();
            _destroys.Clear();
            Resources._cache.Clear();
            Physics.Reset();
            Time._time = Time._delta = realTime = 0;
            Time.timeScale = 1;
            mousePosition = Vector3.zero;
            mouseButtons = new bool[3];
            _down = new bool[3];
            _last = new bool[3];
            axes.Clear();
        }

        // a Unity message (public or not) of the behaviour, if it has one; what it throws is logged
        internal static void Call(MonoBehaviour m, string method, object arg = null)
        {
            MethodInfo mi = Method(m.GetType(), method);
            if (mi == null) return;
            try
            {
                // Any message that returns an IEnumerator is run as a coroutine, where Unity does
                // this for Start and some event messages but not for Update or LateUpdate.
                IEnumerator routine = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg }) as IEnumerator;
                if (routine != null) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
        // the message to every active and enabled behaviour (the GUI pass sends OnGUI this way)
        internal static void Broadcast(string method)
        {
            foreach (Component c in _components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m.isActiveAndEnabled) Call(m, method, null);
            }
        }
        // the message to the active and enabled behaviours of one object
        internal static void Send(GameObject go, string method, object arg)
        {
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m.isActiveAndEnabled) Call(m, method, arg);
            }
        }
        static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type type, string name)
        {
            MethodInfo mi;
            if (_methods.TryGetValue((type, name), out mi)) return mi;
            for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) mi = m;
                }
            }
            return _methods[(type, name)] = mi;
        }

        // the left button went down: OnMouseDown to the object under the mouse
        static void MouseDown()
        {
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit, float.MaxValue, -1)) Send(hit.collider._go, "OnMouseDown", null);
        }

        // Awake once, then OnEnable if enabled
        internal static void Wake(MonoBehaviour m)
        {
            if (!m._awoken)
            {
                m._awoken = true;
                Call(m, "Awake");
            }
            if (m._enabled && !m._destroyed) Call(m, "OnEnable");
        }
        // the object turned active or inactive in the hierarchy: its behaviours and those of the children that follow
        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null) continue;
                if (on) Wake(m);
                else
                {
                    if (m._awoken && m._enabled) Call(m, "OnDisable");
                    StopRoutines(r => r._owner == m);
                }
            }
            foreach (Transform t in go._transform._children.ToArray()) if (t._go._active) Activate(t._go, on);
        }

        internal static void DestroyLater(Object obj, float time) { _destroys.Add(new KeyValuePair<Object, float>(obj, time)); }
        static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go._inScene && go.activeInHierarchy) Activate(go, false);
                Transform p = go._transform._parent;
                if (p != null) p._children.Remove(go._transform);
                Kill(go);
            }
            else if (comp != null && !(comp is Transform))
            {
                MonoBehaviour m = comp as MonoBehaviour;
                if (m != null && m._awoken)
                {
                    if (m._enabled && m._go.activeInHierarchy) Call(m, "OnDisable");
                    Call(m, "OnDestroy");
                    StopRoutines(r => r._owner == m);
                }
                comp._go._components.Remove(comp);
                _components.Remove(comp);
                comp._destroyed = true;
            }
            else if (comp == null) obj._destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (Transform t in go._transform._children.ToArray()) Kill(t._go);
            foreach (Component c in go._components)
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m._awoken) Call(m, "OnDestroy");
                c._destroyed = true;
                _components.Remove(c);
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner._go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine r = new Coroutine { _owner = owner, _routine = routine };
            _routines.Add(r);
            Resume(r);
            return r;
        }
        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine r in _routines) if (match(r)) r._done = true;
            _routines.RemoveAll(match);
        }
        // runs to the next yield: null or a number waits a frame, WaitForSeconds scaled time, a Coroutine or
        // IEnumerator its end
        static void Resume(Coroutine r)
        {
            r._frame = _frame;
            r._wait = null;
            object y;
            try
            {
                if (!r._owner || !r._routine.MoveNext())
                {
                    Finish(r);
                    return;
                }
                y = r._routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Finish(r);
                return;
            }
            // Only WaitForSeconds, Coroutine and IEnumerator get their own wait; any other yielded
            // object resumes after the next frame's Update, so a wait Unity times on its own, such
            // as its end-of-frame wait, comes a frame late here.
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) r._until = Time.time + w._seconds;
            else if (y is Coroutine) r._wait = (Coroutine)y;
            else if (y is IEnumerator) r._wait = StartRoutine(r._owner, (IEnumerator)y);
            if (r._wait != null && r._wait._done) Resume(r);
        }
        // the routines waiting for this one go on at once
        static void Finish(Coroutine r)
        {
            r._done = true;
            _routines.Remove(r);
            foreach (Coroutine p in _routines.ToArray()) if (p._wait == r && !p._done) Resume(p);
        }

        // Instantiate: the whole tree with its components, the fields Unity serializes copied (public ones of
        // serializable types; the stand-in's own components copy all their state), references into the tree
        // pointing to the copies
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original)._go;
            if (src == null) return original.Copy();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool building = _building;
            _building = true;
            GameObject root;
            try
            {
                root = CloneTree(src, null, map);
            }
            finally
            {
                _building = building;
            }
            foreach (KeyValuePair<Object, Object> p in map)
            {
                if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
            }
            root._name = src._name + "(Clone)";
            if (!building)
            {
                Enter(root);
                if (root._active) Activate(root, true);
            }
            return original is Component ? map[original] : root;
        }
        // a scene as Unity loads it: the top objects of Resources/scene/<name>.prefab are the scene's roots under
        // their own names, each woken once all are in place
        public static void LoadScene(string name)
        {
            bool building = _building;
            _building = true;
            GameObject scene = (GameObject)Clone(Resources.Load("scene/" + name));
            _building = building;
            Transform[] tops = scene._transform._children.ToArray();
            scene._transform._children.Clear();
            foreach (Transform t in tops)
            {
                t._parent = null;
                Enter(t._go);
            }
            foreach (Transform t in tops) if (t._go._active) Activate(t._go, true);
        }
        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(s._name) { layer = s.layer, tag = s.tag, _active = s._active };
            map[s] = g;
            map[s._transform] = g._transform;
            Transform t = g._transform;
            t._pos = s._transform._pos;
            t._rot = s._transform._rot;
            t._scale = s._transform._scale;
            t._parent = parent;
            if (parent != null) parent._children.Add(t);
            foreach (Component c in s._components)
            {
                if (c is Transform) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d._go = g;
                g._components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in s._transform._children) CloneTree(child._go, t, map);
            return g;
        }
        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engine = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // For game scripts only public fields pass, so a private field marked
                    // [SerializeField], which Unity's Instantiate copies, keeps the value its
                    // constructor gave it in the clone.
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || !engine && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !Serialized(f.FieldType))) continue;
                    f.SetValue(d, Remap(f.GetValue(s), map));
                }
            }
            d.Cloned();
        }
        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Host).Assembly
                || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null) return map.TryGetValue(o, out o) ? o : v;
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            // An instance of a [Serializable] class comes back as the same reference, so the clone
            // shares it with the original, where Unity's Instantiate gives the clone its own copy.
            return v;
        }
        // a built template joins the scene
        static void Enter(GameObject go)
        {
            go._inScene = true;
            _objects.Add(go);
            foreach (Component c in go._components) if (!(c is Transform)) _components.Add(c);
            foreach (Transform t in go._transform._children) Enter(t._go);
        }
    }
}
