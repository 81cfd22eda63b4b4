using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GMConsole : SKY.GMCommand
    {
        public void Add(string text, int type) { throw new NotImplementedException(); }
    }
}
