using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public abstract class TokenTime : SKY.TokenBase
    {
        protected virtual void Update() { throw new NotImplementedException(); }
        protected virtual void Clear() { throw new NotImplementedException(); }
        public void PopSelf() { throw new NotImplementedException(); }
    }
}
