using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class ParseParam
    {
        public string ToString(uint index, string name = null) { throw new NotImplementedException(); }
        public int ToInt(uint index, int def) { throw new NotImplementedException(); }
        public string[] ToArray(uint index) { throw new NotImplementedException(); }
        public void Read(ref int value, uint index, int def = 0) { throw new NotImplementedException(); }
        public void Read(ref float value, uint index, float def = 0) { throw new NotImplementedException(); }
        public void Read(ref string value, uint index, string def = null) { throw new NotImplementedException(); }
        public void Read(ref float value, string name, uint index, float def = 0) { throw new NotImplementedException(); }
    }
}
