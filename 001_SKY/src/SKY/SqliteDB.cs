using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class SqliteDB
    {
        public void Load(string path, bool flag) { throw new NotImplementedException(); }
    }
}
