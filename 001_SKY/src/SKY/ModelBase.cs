using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class ModelBase
    {
        public event Action<ModelBase, ModelBase.Key> PoseEvent;
        protected string _poseName;
        protected bool _poseIsLoop;
        public virtual void PlayPose(string poseName, bool isLoop, ModelBase.PoseKeyEvent eventType, float fadeLength = 0.2f) { throw new NotImplementedException(); }
        protected void _PoseEvent(string poseName, bool isLoop, ModelBase.PoseKeyEvent eventType, float fadeLength) { throw new NotImplementedException(); }
        public void Update() { throw new NotImplementedException(); }
        public enum PoseKeyEvent
        {
            None = 0,
            End = 1,
        }
        public class Key
        {
        }
    }
}
