using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class TokenIntance : SKY.ITokenManage
    {
        public bool isEmpty { get; }
        public void Add(TokenBase token) { throw new NotImplementedException(); }
        public void Clear(bool flag) { throw new NotImplementedException(); }
        public void OnUpdate() { throw new NotImplementedException(); }
    }
}
