/*
 * A command that keeps running across frames. Exec runs Ready and, on success, registers the token
 * with the given manager or RPGApp's. The manager then calls OnUpdate every frame, which runs
 * Update while the token is running and Clear once when PopSelf or Stop ends it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 持续指令: 加入管理器(没有时用应用的), 每帧Update直到PopSelf, 然后Clear
    /// </summary>
    public abstract class TokenTime : SKY.TokenBase
    {
        public override TokenBase Exec(object sender, object e = null, ITokenManage manage = null)
        {
            _isRun = true;
            if (Ready(sender, e)) {
                (manage ?? RPGApp.tokenManage).Add(this);
                return this;
            }
            _isRun = false;
            return null;
        }

        protected virtual void Update() { }
        protected virtual void Clear() { }
        public void PopSelf() { _isRun = false; }

        // 管理器每帧调用, 返回是否还在运行
        internal bool OnUpdate()
        {
            if (_isRun) Update();
            // A PopSelf inside Update gets Clear in the same frame; a PopSelf made elsewhere gets
            // it on the next OnUpdate.
            if (!_isRun) Clear();
            return _isRun;
        }

        // 管理器清空时终止
        internal void Stop()
        {
            _isRun = false;
            Clear();
        }
    }
}
