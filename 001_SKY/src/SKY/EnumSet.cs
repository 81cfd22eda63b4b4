using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class EnumSet
    {
        public EnumSet(string define) { throw new NotImplementedException(); }
        public int Read(string name) { throw new NotImplementedException(); }
        public static bool IsIntersect(int a, int b) { throw new NotImplementedException(); }
    }
}
