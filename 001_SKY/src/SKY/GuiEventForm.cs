using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiEventForm
    {
        public GuiEventForm(GuiForm form) { throw new NotImplementedException(); }
        public GuiForm.EventHandler handler;
        public void Start() { throw new NotImplementedException(); }
    }
}
