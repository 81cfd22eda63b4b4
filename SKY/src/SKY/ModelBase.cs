/*
 * Records the model's current pose and turns a one-shot pose that asks for End into a single
 * PoseEvent. PlayPose passes to _PoseEvent, which stores the name, the loop flag and the pending
 * event; the next Update call raises that event once and clears it.
 */
using System;

namespace SKY
{
    // 模型动作: PlayPose 记下动作, 要 End 事件的一次性动作在下一次 Update 时报 PoseEvent
    public class ModelBase
    {
        public event Action<ModelBase, ModelBase.Key> PoseEvent;
        protected string _poseName;
        protected bool _poseIsLoop;
        PoseKeyEvent _poseKeyEvent;

        public virtual void PlayPose(string poseName, bool isLoop, ModelBase.PoseKeyEvent eventType, float fadeLength = 0.2f)
        {
            _PoseEvent(poseName, isLoop, eventType, fadeLength);
        }

        protected void _PoseEvent(string poseName, bool isLoop, ModelBase.PoseKeyEvent eventType, float fadeLength)
        {
            _poseName = poseName;
            _poseIsLoop = isLoop;
            // Looping poses store None, so Update never reports them.
            _poseKeyEvent = isLoop ? PoseKeyEvent.None : eventType;
        }

        public void Update()
        {
            if (_poseKeyEvent == PoseKeyEvent.None) return;
            // Cleared before raising, so a handler that plays another End pose here has it
            // reported on the following Update.
            _poseKeyEvent = PoseKeyEvent.None;
            if (PoseEvent != null) PoseEvent(this, new Key());
        }

        public enum PoseKeyEvent
        {
            None = 0,
            End = 1,
        }

        // 动作事件
        public class Key
        {
        }
    }
}
