using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class EffectTrackOffsetTarget
    {
        public void SetParam(Vector3 offset, EffectTrackOffsetTarget.PosType posType, EffectTrackOffsetTarget.AngleType angleType) { throw new NotImplementedException(); }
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
