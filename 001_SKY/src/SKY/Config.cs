using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class Config
    {
        public static Config I() { throw new NotImplementedException(); }
        public string Read(string section, string key, string def = null) { throw new NotImplementedException(); }
    }
}
