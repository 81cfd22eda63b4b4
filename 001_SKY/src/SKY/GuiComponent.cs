using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiComponent
    {
        protected int _id;
        protected Rect _show_rect;
        protected string _style;
        protected bool _is_show;
        public int id { get; set; }
        public string name { get; set; }
        public Rect showRect { get; set; }
        public GuiForm form { get; }
        public void OnForm(GuiForm form) { throw new NotImplementedException(); }
        public virtual bool isShow { get; set; }
        public virtual string logName { get; }
        public virtual bool IsNormal() { throw new NotImplementedException(); }
        public virtual void Render() { throw new NotImplementedException(); }
    }
}
