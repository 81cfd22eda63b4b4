/*
 * The base of script commands. Parse takes the arguments and GetDetail describes the command; Exec
 * runs Ready once and returns the token only when Ready succeeds. isRun is true only while that
 * call runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 脚本指令: 名称(参数,参数,名=值), 由TokenGame解析
    /// </summary>
    public abstract class TokenBase
    {
        protected bool _isRun;
        public bool isRun { get { return _isRun; } }

        // 执行一次Ready, 成功时返回自己
        public virtual TokenBase Exec(object sender, object e = null, ITokenManage manage = null)
        {
            _isRun = true;
            bool ret = Ready(sender, e);
            _isRun = false;
            return ret ? this : null;
        }

        // is_name: 指令名称, 否则参数说明
        public virtual string GetDetail(bool is_name) { return is_name ? GetType().Name : "无参"; }
        public virtual bool Parse(ParseParam param) { return true; }
        /// <summary>
        /// Fails by default, so Exec returns null unless a subclass overrides it.
        /// </summary>
        protected virtual bool Ready(object sender, object e) { return false; }
    }
}
