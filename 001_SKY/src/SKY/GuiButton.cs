using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiButton : SKY.GuiComponent
    {
        public event GuiButton.ClickEventHandler ClickEvent;
        public string text { get; set; }
        public object tag { get; set; }
        public delegate void ClickEventHandler(GuiButton sender);
    }
}
