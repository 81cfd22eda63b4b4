using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiContainer : SKY.GuiComponent
    {
        protected List<GuiComponent> _childs;
        public virtual bool Add(GuiComponent c) { throw new NotImplementedException(); }
        public virtual GuiComponent Find(string name) { throw new NotImplementedException(); }
        public GuiComponent Hit(Vector2 pos) { throw new NotImplementedException(); }
    }
}
