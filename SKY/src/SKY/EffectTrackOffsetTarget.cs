using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 跟随目标: the effect keeps an offset from its target's position every frame.
    /// </summary>
    public class EffectTrackOffsetTarget
    {
        private Vector3 _offset;

        // 绝对偏移 and AngleType.None are the only kinds: a world offset, the angle left alone
        public void SetParam(Vector3 offset, EffectTrackOffsetTarget.PosType posType, EffectTrackOffsetTarget.AngleType angleType)
        {
            _offset = offset;
        }

        public void Update(Transform trans, Transform target)
        {
            trans.position = target.position + _offset;
        }

        public enum PosType
        {
            绝对偏移 = 0,
        }
        public enum AngleType
        {
            None = 0,
        }
    }
}
