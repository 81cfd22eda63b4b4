using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiList : SKY.GuiContainer
    {
        public Vector2 size { get; }
        public Vector2 unitSize { get; set; }
        public void Clear() { throw new NotImplementedException(); }
    }
}
