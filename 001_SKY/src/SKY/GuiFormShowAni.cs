using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiFormShowAni
    {
        public void OnShow(GuiForm form) { throw new NotImplementedException(); }
        public void Start() { throw new NotImplementedException(); }
    }
}
