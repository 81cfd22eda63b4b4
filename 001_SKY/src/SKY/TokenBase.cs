using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public abstract class TokenBase
    {
        protected bool _isRun;
        public bool isRun { get; }
        public virtual TokenBase Exec(object sender, object e = null, ITokenManage manage = null) { throw new NotImplementedException(); }
        public virtual string GetDetail(bool is_name) { throw new NotImplementedException(); }
        public virtual bool Parse(ParseParam param) { throw new NotImplementedException(); }
        protected virtual bool Ready(object sender, object e) { throw new NotImplementedException(); }
    }
}
