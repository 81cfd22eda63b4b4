using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiDebug
    {
        public static GUIStyle styleForm { get; }
        public static GUIStyle styleUi { get; }
        public void Render() { throw new NotImplementedException(); }
        public void Update() { throw new NotImplementedException(); }
    }
}
