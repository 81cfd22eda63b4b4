using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 延时执行: a timed token that runs its action once, after a time on a RunTime or after a
    /// number of its manager's updates, then pops itself.
    /// </summary>
    public class DelayAction : TokenTime
    {
        private Action _act;
        private RunTime _runTime;
        private float _time;
        private int _frame;

        /// <summary>
        /// act after time on runTime (null: the game's), through manage (null: the app's).
        /// </summary>
        public static void Exec(float time, Action act, RunTime runTime = null, object param = null, ITokenManage manage = null)
        {
            DelayAction delay = new DelayAction();
            delay._act = act;
            delay._runTime = runTime ?? GameTask.runTime;
            delay._time = delay._runTime.time + time;
            delay._frame = -1;
            delay.Exec(null, param, manage ?? RPGApp.tokenManage);
        }

        /// <summary>
        /// act on the frame-th update of manage (null: the app's).
        /// </summary>
        public static void ExecFrame(int frame, Action act, object param = null, ITokenManage manage = null)
        {
            DelayAction delay = new DelayAction();
            delay._act = act;
            delay._frame = frame;
            delay.Exec(null, param, manage ?? RPGApp.tokenManage);
        }

        protected override bool Ready(object sender, object e)
        {
            return true;
        }

        protected override void Update()
        {
            if (_frame >= 0 ? --_frame > 0 : _runTime.time < _time) return;
            PopSelf();
            _act();
        }
    }
}
