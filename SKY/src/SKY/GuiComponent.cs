/*
 * Base for GUI controls: it holds the rect a control draws in, its show flag and the form it sits
 * on, and that form gates input through IsNormal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 控件基类
    public class GuiComponent
    {
        protected int _id;
        protected Rect _show_rect;
        protected string _style = "";
        protected bool _is_show = true;
        private GuiForm _form;

        public int id { get { return _id; } set { _id = value; } }
        public string name { get; set; }
        public Rect showRect { get { return _show_rect; } set { _show_rect = value; } }
        public GuiForm form { get { return _form; } }

        /// <summary>
        /// IsNormal asks the form set here; without a form it returns true.
        /// </summary>
        public void OnForm(GuiForm form)
        {
            _form = form;
        }

        public virtual bool isShow { get { return _is_show; } set { _is_show = value; } }

        public virtual string logName
        {
            // Labels the control by type and name, as GuiDebug shows for the picked control.
            get { return string.Format("[控件:{0}-{1}]", GetType(), name); }
        }

        // 所在表单接收输入时才接收
        public virtual bool IsNormal()
        {
            return _form == null || _form.IsNormal();
        }

        public virtual void Render()
        {
        }
    }
}
