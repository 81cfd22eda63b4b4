using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class Effect : UnityEngine.MonoBehaviour
    {
        public TableEffect table { get; }
        public Transform trans { get; }
        public bool isLoop { get; set; }
        public static Effect Load(string id, RunTime runTime) { throw new NotImplementedException(); }
        public static Effect Parse(string text) { throw new NotImplementedException(); }
        public void AddTrack(EffectTrackOffsetTarget track, Effect.Param param) { throw new NotImplementedException(); }
        public void Ready() { throw new NotImplementedException(); }
        public void Release() { throw new NotImplementedException(); }
        public class Param
        {
            public Param(Transform target) { throw new NotImplementedException(); }
        }
    }
}
