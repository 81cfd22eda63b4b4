using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class DropParse
    {
        public static DropParse I() { throw new NotImplementedException(); }
        public Dictionary<string, object> var;
    }
}
