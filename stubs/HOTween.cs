// Stand-in for HOTween (Holoville.HOTween): the tween library cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : UnityEngine.MonoBehaviour
    {
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms) { throw new NotImplementedException(); }
        public static Tweener Shake(object p_target, float p_duration, string p_propName, object p_fromVal, bool p_isRelative, float p_shakeAmplitude = 0.1f, float p_shakePeriod = 0.12f) { throw new NotImplementedException(); }
        public static int Kill() { throw new NotImplementedException(); }
    }

    public class TweenParms
    {
        public TweenParms Prop(string p_propName, object p_endVal) { throw new NotImplementedException(); }
        public TweenParms Delay(float p_delay) { throw new NotImplementedException(); }
        public TweenParms Ease(EaseType p_easeType) { throw new NotImplementedException(); }
        public TweenParms UpdateType(UpdateType p_updateType) { throw new NotImplementedException(); }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { throw new NotImplementedException(); }
        public TweenParms SpeedBased() { throw new NotImplementedException(); }
        public TweenParms SpeedBased(bool p_speedBased) { throw new NotImplementedException(); }
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { throw new NotImplementedException(); }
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
        public bool isComplete { get; }
        public void Kill() { throw new NotImplementedException(); }
        public void PlayForward() { throw new NotImplementedException(); }
    }

    public class Tweener : Holoville.HOTween.ABSTweenComponent
    {
    }

    public class Sequence : Holoville.HOTween.ABSTweenComponent
    {
        public Sequence() { throw new NotImplementedException(); }
        public float Append(IHOTweenComponent p_twMember) { throw new NotImplementedException(); }
        public float AppendInterval(float p_duration) { throw new NotImplementedException(); }
        public void AppendCallback(TweenDelegate.TweenCallback p_callback) { throw new NotImplementedException(); }
    }

    public enum EaseType
    {
        EaseOutSine = 2,
        EaseOutQuad = 5,
        EaseOutCubic = 8,
        EaseInCirc = 19,
        EaseOutCirc = 20,
    }

    public enum UpdateType
    {
        TimeScaleIndependentUpdate = 3,
    }

    public enum LoopType
    {
        Yoyo = 1,
    }
}

namespace Holoville.HOTween.Path
{
    public class HOPath : UnityEngine.MonoBehaviour
    {
        public Vector3[] GetPoints() { throw new NotImplementedException(); }
    }
}

// namespaces the game imports; the tween work itself lives in Holoville.HOTween
namespace Holoville.HOTween.Core { internal static class CoreNamespace { } }
namespace Holoville.HOTween.Core.Easing { internal static class EasingNamespace { } }
namespace Holoville.HOTween.Plugins { internal static class PluginsNamespace { } }
