using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class DropList
    {
        public static DropList Parse(string text, int flag = 0, bool flag2 = false) { throw new NotImplementedException(); }
        public static string CalcOne(string text) { throw new NotImplementedException(); }
        public string CalcOne() { throw new NotImplementedException(); }
        public void Reset(object param) { throw new NotImplementedException(); }
    }
}
