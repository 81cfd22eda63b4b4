using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class UserSave
    {
        public static UserSave I() { throw new NotImplementedException(); }
        public string Read(string section, string key) { throw new NotImplementedException(); }
        public void Write(string section, string key, string value) { throw new NotImplementedException(); }
    }
}
