using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class EffectTool
    {
        public static Effect PlayOnce(string id, Vector3 pos, bool isLoop = false, Transform parent = null) { throw new NotImplementedException(); }
        public static Effect PlayOnce(string id, Vector3 pos, Action<Effect> funFinished) { throw new NotImplementedException(); }
    }
}
