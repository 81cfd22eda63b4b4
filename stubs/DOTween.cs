// Stand-in for DOTween (DG.Tweening): the tween library cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
    }

    public abstract class Tweener : DG.Tweening.Tween
    {
    }

    public enum Ease
    {
        Linear = 1,
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) { throw new NotImplementedException(); }
    }

    public static class TweenExtensions
    {
        public static bool IsComplete(this Tween t) { throw new NotImplementedException(); }
        public static void Kill(this Tween t, bool complete = false) { throw new NotImplementedException(); }
    }
}
