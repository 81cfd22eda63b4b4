// Stand-in for the Unity engine: the built-in components (camera, colliders, renderers, animation, particles,
// audio) and the physics queries over the colliders' world boxes.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    // orthographic: orthographicSize is half the screen height in world units
    public sealed class Camera : UnityEngine.Behaviour
    {
        // the enabled camera on an active object tagged MainCamera
        public static Camera main
        {
            // Cameras here are all orthographic, and physics tests only the axis-aligned world
            // boxes of colliders, with no forces.
            get
            {
                foreach (Component c in Host._components)
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.isActiveAndEnabled && cam.tag == "MainCamera") return cam;
                }
                return null;
            }
        }
        public float orthographicSize { get; set; } = 5;
        float halfWidth { get { return orthographicSize * Host.screenWidth / Host.screenHeight; } }
        public Ray ScreenPointToRay(Vector3 position)
        {
            position.z = 0;
            // The ray starts on the camera's own plane, with z set to 0, whereas Unity starts a
            // ray on the camera's near clip plane.
            return new Ray { origin = ScreenToWorldPoint(position), direction = transform.rotation * Vector3.forward };
        }
        // z: the distance in front of the camera
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x / Host.screenWidth * 2 - 1) * halfWidth, (position.y / Host.screenHeight * 2 - 1) * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / halfWidth + 1) / 2 * Host.screenWidth, (l.y / orthographicSize + 1) / 2 * Host.screenHeight, l.z);
        }
    }

    public class Collider : UnityEngine.Component
    {
        public Bounds bounds { get { return Box(); } }
        public bool isTrigger { get; set; }
        /// <summary>
        /// Any collider but BoxCollider is a single point at its transform here, unlike Unity,
        /// where each collider shape has a volume.
        /// </summary>
        internal virtual Bounds Box() { Vector3 p = transform.position; return new Bounds { min = p, max = p }; }
    }

    public sealed class BoxCollider : UnityEngine.Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        // the box's corners in the world, boxed again along the axes
        internal override Bounds Box()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                Vector3 w = transform.Point(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return new Bounds { min = min, max = max };
        }
    }

    // no forces here: it marks the side that takes trigger events
    public sealed class Rigidbody : UnityEngine.Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
    }

    public class Renderer : UnityEngine.Component
    {
        internal Material[] _materials = new Material[0];
        internal bool _own;
        public bool enabled { get; set; } = true;
        // reading gives this renderer its own copies
        public Material material
        {
            get { Own(); return _materials.Length > 0 ? _materials[0] : null; }
            set { _materials = new Material[] { value }; _own = false; }
        }
        public Material[] materials
        {
            get { Own(); return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); _own = false; }
        }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; } = true;
        void Own()
        {
            if (_own) return;
            _own = true;
            for (int i = 0; i < _materials.Length; i++) if (_materials[i] != null) _materials[i] = _materials[i].Copy();
        }
        internal override void Cloned() { _own = false; }
    }

    public class MeshRenderer : UnityEngine.Renderer
    {
    }

    public sealed class MeshFilter : UnityEngine.Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : UnityEngine.Object
    {
        public Mesh() { Clear(); }
        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void Clear()
        {
            vertices = new Vector3[0];
            colors = new Color[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }
    }

    public class Material : UnityEngine.Object
    {
        internal Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        internal Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset
        {
            get { Vector2 v; _offsets.TryGetValue("_MainTex", out v); return v; }
            set { _offsets["_MainTex"] = value; }
        }
        /// <summary>
        /// Fixed at 2000 whatever the shader, whereas in Unity the default render queue comes from
        /// the material's shader.
        /// </summary>
        public int renderQueue { get; set; } = 2000;
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
        internal new Material Copy()
        {
            Material m = (Material)base.Copy();
            m._offsets = new Dictionary<string, Vector2>(_offsets);
            m._colors = new Dictionary<string, Color>(_colors);
            m._name = _name + " (Instance)";
            return m;
        }
    }

    public sealed class Shader : UnityEngine.Object
    {
        /// <summary>
        /// Always returns a new Shader under the given name, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { _name = name }; }
    }

    public class Texture : UnityEngine.Object
    {
        public Texture() { }
    }

    public sealed class Texture2D : UnityEngine.Texture
    {
    }

    // clips with their lengths (from the prefab); the playing ones advance each frame
    public sealed class Animation : UnityEngine.Behaviour
    {
        internal List<AnimationState> _states = new List<AnimationState>();
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] { get { return _states.Find(s => s._clip._name == name); } }
        // the first clip
        public bool Play() { return _states.Count > 0 && Play(_states[0]._clip._name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// mode is ignored: every other state stops, whereas Unity's StopSameLayer stops only the
        /// states in the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in _states) if (s != state) s._playing = false;
            if (!state._playing) state.time = 0;
            state._playing = true;
            return true;
        }
        /// <summary>
        /// fadeLength is ignored: the clip switches at once with no blend, unlike Unity's gradual
        /// cross-fade.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s._clip; }
        internal bool isPlaying { get { return _states.Exists(s => s._playing); } }
        internal void AddClip(string name, float length)
        {
            _states.Add(new AnimationState { _clip = new AnimationClip { _name = name, _length = length } });
        }
        // Once stops at the end and rewinds, Loop wraps
        internal override void Tick(float dt)
        {
            if (!_enabled) return;
            foreach (AnimationState s in _states)
            {
                if (!s._playing) continue;
                s.time += dt * s.speed;
                if (s.time < s.length) continue;
                if ((s.wrapMode != 0 ? s.wrapMode : wrapMode) == WrapMode.Loop) s.time = s.length > 0 ? s.time % s.length : 0;
                else
                {
                    s._playing = false;
                    s.time = 0;
                }
            }
        }
        internal override void Cloned() { _states = _states.ConvertAll(s => (AnimationState)s.MemberwiseCopy()); }
    }

    public sealed class AnimationClip : UnityEngine.Object
    {
        internal float _length;
        public float length { get { return _length; } }
    }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return exists != null; }
        internal object MemberwiseCopy() { return MemberwiseClone(); }
    }

    public sealed class AnimationState : UnityEngine.TrackedReference
    {
        internal AnimationClip _clip;
        internal bool _playing;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1;
        public float length { get { return _clip.length; } }
        public float time { get; set; }
    }

    // the current state by hash and how long it has run; triggers are kept in order
    public class Animator : UnityEngine.Behaviour
    {
        internal int _state;
        internal float _stateTime;
        internal List<string> _triggers = new List<string>();
        public void SetTrigger(string name) { _triggers.Add(name); }
        /// <summary>
        /// layerIndex is ignored, and fullPathHash is whatever hash Play got, while Unity reports
        /// the hash of the state's full path there.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { _hash = _state }; }
        public void Play(int stateNameHash)
        {
            _state = stateNameHash;
            _stateTime = 0;
        }
        internal override void Tick(float dt) { if (_enabled) _stateTime += dt; }
    }

    public struct AnimatorStateInfo
    {
        internal int _hash;
        public int fullPathHash { get { return _hash; } }
    }

    public sealed class ParticleSystem : UnityEngine.Component
    {
        internal bool _playing;
        public bool loop { get; set; } = true;
        public void Play() { _playing = true; }
    }

    public sealed class AudioSource : UnityEngine.Behaviour
    {
        internal bool _playing;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { _playing = true; }
    }

    public sealed class AudioClip : UnityEngine.Object
    {
        public float length { get; set; }
    }

    public sealed class GUISkin : UnityEngine.Object
    {
    }

    public struct RaycastHit
    {
        internal Collider _collider;
        internal float _distance;
        public Collider collider { get { return _collider; } }
    }

    // queries over the active colliders' world boxes whose layer is in the mask
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, 0, maxDistance, layerMask);
            // A ray that starts inside a box hits it at distance 0 here, unlike Unity, where a
            // raycast does not detect colliders that contain its origin.
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, 0, maxDistance, layerMask);
            // Hits come sorted nearest first, while Unity leaves the order of RaycastNonAlloc
            // results undefined.
            int n = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.Box();
                Vector3 near = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                if (Vector3.Distance(near, position) <= radius) list.Add(c);
            }
            return list.ToArray();
        }
        // the sphere's sweep as the ray against boxes grown by the radius
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(new Ray { origin = origin, direction = direction }, radius, maxDistance, layerMask).ToArray();
        }

        static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 d = ray.direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                // A rotated BoxCollider is tested as the axis-aligned box around it, and a sphere
                // cast grows that box square at the corners, so both can report hits that Unity's
                // exact shapes would miss.
                Bounds b = c.Box();
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], lo = b.min[i] - radius, hi = b.max[i] + radius;
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (o < lo || o > hi) near = far + 1;
                        continue;
                    }
                    float t1 = (lo - o) / d[i], t2 = (hi - o) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) hits.Add(new RaycastHit { _collider = c, _distance = near });
            }
            hits.Sort((a, b) => a._distance.CompareTo(b._distance));
            return hits;
        }
        internal static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in Host._components)
            {
                Collider col = c as Collider;
                if (col != null && !col._destroyed && col._go.activeInHierarchy && (layerMask & (1 << col._go.layer)) != 0) list.Add(col);
            }
            return list;
        }

        // pairs that touched in the last frame
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        // OnTriggerEnter to both sides of each new overlap of a trigger, where one side has a Rigidbody
        internal static void Triggers()
        {
            // Every layer is checked against every other one, so Unity's layer collision matrix is
            // not applied here.
            List<Collider> all = Colliders(-1);
            Bounds[] boxes = all.ConvertAll(c => c.Box()).ToArray();
            bool[] bodies = all.ConvertAll(c => Body(c) != null).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger || !bodies[i] && !bodies[j] || !Overlap(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter is sent: pairs that stay or part get no OnTriggerStay or
                    // OnTriggerExit, both of which Unity sends.
                    Host.Send(a._go, "OnTriggerEnter", b);
                    Host.Send(b._go, "OnTriggerEnter", a);
                }
            }
            _touching = now;
        }
        internal static void Reset() { _touching.Clear(); }
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t._parent)
            {
                Rigidbody r = t._go.GetComponent<Rigidbody>();
                if (r != null) return r;
            }
            return null;
        }
        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }
    }
}
