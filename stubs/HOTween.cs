// Stand-in for HOTween (Holoville.HOTween): the tween library cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
    public class HOTween : UnityEngine.MonoBehaviour
    {
        // the running tweens and sequences, advanced by the host's frames
        internal static List<ABSTweenComponent> _running = new List<ABSTweenComponent>();

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            return (Tweener)Run(new Tweener(p_target, p_duration, p_parms));
        }

        // from the value (relative: current + value) back to the current one, shaking elastically
        public static Tweener Shake(object p_target, float p_duration, string p_propName, object p_fromVal, bool p_isRelative, float p_shakeAmplitude = 0.1f, float p_shakePeriod = 0.12f)
        {
            TweenParms parms = new TweenParms().Ease(EaseType.EaseOutElastic);
            parms._props.Add(new PropValue { name = p_propName, value = p_fromVal, isFrom = true, isRelative = p_isRelative });
            parms._amplitude = p_shakeAmplitude;
            parms._period = p_shakePeriod;
            return To(p_target, p_duration, parms);
        }

        public static int Kill()
        {
            int count = _running.Count;
            foreach (ABSTweenComponent t in _running.ToArray()) t.Kill();
            return count;
        }

        internal static ABSTweenComponent Run(ABSTweenComponent t)
        {
            Host.frameEvent -= OnFrame;
            Host.frameEvent += OnFrame;
            if (!_running.Contains(t)) _running.Add(t);
            return t;
        }

        static void OnFrame(float dt)
        {
            foreach (ABSTweenComponent t in _running.ToArray())
            {
                if (t._killed) continue;
                float left;
                try { left = t.Step(t._independent ? dt : dt * Time.timeScale); }
                catch (Exception e) { Debug.LogError(e); left = 0; }   // logged, the tween ends, the others go on
                if (left >= 0) _running.Remove(t);
            }
        }
    }

    public class TweenParms
    {
        internal List<PropValue> _props = new List<PropValue>();
        internal float _delay;
        internal EaseType _ease = EaseType.EaseOutQuad;   // HOTween's default ease
        internal float _amplitude, _period = 0.3f;
        internal UpdateType _updateType;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal bool _speedBased;
        internal TweenDelegate.TweenCallback _onComplete;

        public TweenParms Prop(string p_propName, object p_endVal) { _props.Add(new PropValue { name = p_propName, value = p_endVal }); return this; }
        public TweenParms Delay(float p_delay) { _delay = p_delay; return this; }
        public TweenParms Ease(EaseType p_easeType) { _ease = p_easeType; return this; }
        public TweenParms UpdateType(UpdateType p_updateType) { _updateType = p_updateType; return this; }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { _loops = p_loops; _loopType = p_loopType; return this; }
        public TweenParms SpeedBased() { return SpeedBased(true); }
        public TweenParms SpeedBased(bool p_speedBased) { _speedBased = p_speedBased; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { _onComplete = p_function; return this; }
    }

    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public interface IHOTweenComponent
    {
    }

    public abstract class ABSTweenComponent : Holoville.HOTween.IHOTweenComponent
    {
        internal bool _killed, _independent;

        public bool isComplete { get; protected set; }
        public void Kill() { _killed = true; HOTween._running.Remove(this); }
        public void PlayForward() { HOTween.Run(this); }

        // advances by dt seconds: the time left over once complete, or -1 while running
        internal abstract float Step(float dt);
        // delay + all loops (0 for infinite or unknown speed-based ones)
        internal abstract float fullDuration { get; }
    }

    public class Tweener : Holoville.HOTween.ABSTweenComponent
    {
        object _target;
        float _duration, _time;
        TweenParms _p;
        bool _started;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            _target = target;
            _duration = duration;
            _p = parms;
            _independent = parms._updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
        }

        internal override float fullDuration
        {
            get { return _p._speedBased || _p._loops < 0 ? 0 : _p._delay + _duration * _p._loops; }
        }

        internal override float Step(float dt)
        {
            if (_target is UnityEngine.Object o && !o) { Kill(); return 0; }
            _time += dt;
            float t = _time - _p._delay;
            if (t < 0) return -1;
            if (!_started) Startup();
            if (_p._loops >= 0 && t >= _duration * _p._loops)
            {
                Apply(_p._loopType == LoopType.Yoyo && _p._loops % 2 == 0 ? 0 : 1);
                isComplete = true;
                if (_p._onComplete != null) _p._onComplete();
                return t - _duration * _p._loops;
            }
            int loop = (int)(t / _duration);
            float frac = t / _duration - loop;
            Apply(_p._loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - frac : frac);
            return -1;
        }

        // start values are taken when the delay is over; speed-based: the duration is a speed
        void Startup()
        {
            _started = true;
            float distance = 0;
            foreach (PropValue v in _p._props)
            {
                Type type = v.Member(_target).type;
                float[] now = Values.Of(v.Get(_target)), val = Values.Of(v.value);
                if (v.isRelative) val = Values.Add(now, val, 1);
                v.start = v.isFrom ? val : now;
                v.change = Values.Add(v.isFrom ? now : val, v.start, -1);
                distance = Math.Max(distance, Values.Length(v.change));
                if (v.isFrom) v.Set(_target, Values.To(type, v.start));
            }
            if (_p._speedBased) _duration = _duration > 0 ? distance / _duration : 0;
        }

        void Apply(float t)
        {
            float e = Ease.Evaluate(_p._ease, t, _p._amplitude, _p._period);
            foreach (PropValue v in _p._props)
                v.Set(_target, Values.To(v.Member(_target).type, Values.Add(v.start, v.change, e)));
        }
    }

    public class Sequence : Holoville.HOTween.ABSTweenComponent
    {
        List<ABSTweenComponent> _items = new List<ABSTweenComponent>();
        int _index;
        float _total;

        public Sequence() { }

        // the appended tween leaves the running ones: the sequence plays it in its turn
        public float Append(IHOTweenComponent p_twMember)
        {
            ABSTweenComponent t = (ABSTweenComponent)p_twMember;
            HOTween._running.Remove(t);
            _items.Add(t);
            return _total += t.fullDuration;
        }

        public float AppendInterval(float p_duration) { return Append(new Tweener(null, p_duration, new TweenParms())); }

        public void AppendCallback(TweenDelegate.TweenCallback p_callback) { Append(new Tweener(null, 0, new TweenParms().OnComplete(p_callback))); }

        internal override float fullDuration { get { return _total; } }

        internal override float Step(float dt)
        {
            for (; _index < _items.Count; _index++)
            {
                if (_items[_index]._killed) continue;
                dt = _items[_index].Step(dt);
                if (dt < 0) return -1;
            }
            isComplete = true;
            return dt;
        }
    }

    public enum EaseType
    {
        Linear = 0,
        EaseInSine = 1,
        EaseOutSine = 2,
        EaseInOutSine = 3,
        EaseInQuad = 4,
        EaseOutQuad = 5,
        EaseInOutQuad = 6,
        EaseInCubic = 7,
        EaseOutCubic = 8,
        EaseInOutCubic = 9,
        EaseInQuart = 10,
        EaseOutQuart = 11,
        EaseInOutQuart = 12,
        EaseInQuint = 13,
        EaseOutQuint = 14,
        EaseInOutQuint = 15,
        EaseInExpo = 16,
        EaseOutExpo = 17,
        EaseInOutExpo = 18,
        EaseInCirc = 19,
        EaseOutCirc = 20,
        EaseInOutCirc = 21,
        EaseInElastic = 22,
        EaseOutElastic = 23,
        EaseInOutElastic = 24,
        EaseInBack = 25,
        EaseOutBack = 26,
        EaseInOutBack = 27,
        EaseInBounce = 28,
        EaseOutBounce = 29,
        EaseInOutBounce = 30,
    }

    public enum UpdateType
    {
        /// <summary>
        /// Only this member is declared here; in HOTween it is the fourth update type, after
        /// Update, LateUpdate and FixedUpdate. In this stub the default 0 and any other value
        /// advance on the host's frames scaled by Time.timeScale, with no late or fixed update.
        /// </summary>
        TimeScaleIndependentUpdate = 3,
    }

    public enum LoopType
    {
        /// <summary>
        /// Only Yoyo is declared here. The field's default 0, which is Restart in HOTween, makes
        /// Step start each loop again from the start values.
        /// </summary>
        Yoyo = 1,
    }
}

namespace Holoville.HOTween.Path
{
    public class HOPath : UnityEngine.MonoBehaviour
    {
        public Vector3[] points;    // the path's points (prefab: points=[x,y,z;...])

        public Vector3[] GetPoints() { return points; }
    }
}

// the tween's inner parts: a tweened member and its values
namespace Holoville.HOTween.Core
{
    internal class PropValue
    {
        public string name;
        public object value;
        public bool isFrom, isRelative;
        public float[] start, change;
        Plugins.Member _member;

        public Plugins.Member Member(object target) { return _member ?? (_member = new Plugins.Member(target.GetType(), name)); }
        public object Get(object target) { return Member(target).Get(target); }
        public void Set(object target, object value) { Member(target).Set(target, value); }
    }
}

// the curves: each family by its ease-in, the out and in-out forms mirror it
namespace Holoville.HOTween.Core.Easing
{
    internal static class Ease
    {
        public static float Evaluate(EaseType type, float t, float amplitude, float period)
        {
            int n = (int)type - 1;
            if (n < 0 || n >= 30) return t;
            int family = n / 3;
            switch (n % 3)
            {
                case 0: return In(family, t, amplitude, period);
                case 1: return 1 - In(family, 1 - t, amplitude, period);
                default: return t < 0.5f ? In(family, 2 * t, amplitude, period) / 2 : 1 - In(family, 2 - 2 * t, amplitude, period) / 2;
            }
        }

        // Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce
        static float In(int family, float t, float a, float p)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    double s = a < 1 ? p / 4 : p / (2 * Math.PI) * Math.Asin(1 / a);
                    return (float)(-Math.Max(a, 1) * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * 2 * Math.PI / p));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1 - BounceOut(1 - t);
            }
        }

        static float BounceOut(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}

// the value kinds: a number, or a struct of float fields (Vector2/3, Color), handled as float arrays
namespace Holoville.HOTween.Plugins
{
    internal class Member
    {
        public Type type;
        PropertyInfo _property;
        FieldInfo _field;

        public Member(Type owner, string name)
        {
            _property = owner.GetProperty(name);
            if (_property == null) _field = owner.GetField(name);
            type = _property != null ? _property.PropertyType : _field.FieldType;
        }

        public object Get(object target) { return _property != null ? _property.GetValue(target) : _field.GetValue(target); }
        public void Set(object target, object value) { if (_property != null) _property.SetValue(target, value); else _field.SetValue(target, value); }
    }

    internal static class Values
    {
        public static float[] Of(object v)
        {
            if (v is IConvertible) return new[] { Convert.ToSingle(v) };
            FieldInfo[] fields = v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            return Array.ConvertAll(fields, f => (float)f.GetValue(v));
        }

        public static object To(Type type, float[] a)
        {
            if (type.IsPrimitive) return Convert.ChangeType(a[0], type);
            object v = Activator.CreateInstance(type);
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(v, a[i]);
            return v;
        }

        // a + b * k
        public static float[] Add(float[] a, float[] b, float k)
        {
            float[] r = new float[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = a[i] + b[i] * k;
            return r;
        }

        public static float Length(float[] a)
        {
            double sum = 0;
            foreach (float f in a) sum += f * f;
            return (float)Math.Sqrt(sum);
        }
    }
}
