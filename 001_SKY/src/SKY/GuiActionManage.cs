using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiActionManage
    {
        public static GuiActionManage I() { throw new NotImplementedException(); }
        public void Update() { throw new NotImplementedException(); }
    }
}
