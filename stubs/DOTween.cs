// Stand-in for DOTween (DG.Tweening): the tween library cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // the running tweens, advanced by the host's frames (scaled time)
        internal static List<Tween> _running = new List<Tween>();
        internal bool _complete;

        internal void Run()
        {
            Host.frameEvent -= OnFrame;
            Host.frameEvent += OnFrame;
            _running.Add(this);
        }

        static void OnFrame(float dt)
        {
            foreach (Tween t in _running.ToArray())
                if (t.Step(dt * Time.timeScale)) _running.Remove(t);
        }

        // true once done
        internal abstract bool Step(float dt);
        internal abstract void Complete();
    }

    public abstract class Tweener : DG.Tweening.Tween
    {
    }

    public enum Ease
    {
        /// <summary>
        /// Only Linear is declared here, with the same value 1 that it has in DOTween, and nothing
        /// in this stub reads an ease; DOTween declares many more eases.
        /// </summary>
        Linear = 1,
    }

    // a punch of the local position: out to punch, back past the start by elasticity, vibrato times,
    // each swing smaller, then at rest on the start
    internal sealed class PunchTweener : Tweener
    {
        Transform _target;
        Vector3 _start;
        Vector3[] _offsets;
        float _duration, _time;
        bool _snapping;

        public PunchTweener(Transform target, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            _target = target;
            _start = target.localPosition;
            _duration = duration;
            _snapping = snapping;
            int n = Math.Max(vibrato, 1);
            _offsets = new Vector3[n + 2];
            for (int i = 0; i < n; i++)
                _offsets[i + 1] = punch * ((1 - (float)i / n) * (i % 2 == 0 ? 1 : -elasticity));
        }

        internal override bool Step(float dt)
        {
            if (!_target) return true;
            _time += dt;
            if (_time >= _duration) { Complete(); return true; }
            float f = _time / _duration * (_offsets.Length - 1);
            int i = (int)f;
            Set(_start + Vector3.Lerp(_offsets[i], _offsets[i + 1], f - i));
            return false;
        }

        internal override void Complete()
        {
            _complete = true;
            Set(_start);
        }

        void Set(Vector3 p)
        {
            if (_snapping) p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
            _target.localPosition = p;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            PunchTweener t = new PunchTweener(target, punch, duration, vibrato, elasticity, snapping);
            t.Run();
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static bool IsComplete(this Tween t) { return t._complete; }

        // complete: jump to the end first
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && !t._complete) t.Complete();
            Tween._running.Remove(t);
        }
    }
}
