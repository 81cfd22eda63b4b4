/*
 * Edit-mode overlay: Update picks the control under a left click from the shown forms, and Render
 * has each shown form draw its debug view and boxes the pick with its name and screen rect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 编辑模式: 显示的表单画出各控件的框和名字, 点中的控件标出位置
    public class GuiDebug
    {
        private GuiComponent _select;

        /// <summary>
        /// Unity turns the string into the current skin's style of that name.
        /// </summary>
        public static GUIStyle styleForm { get { return "debug_form"; } }
        public static GUIStyle styleUi { get { return "debug_ui"; } }

        public void Render()
        {
            for (int i = 0; i < GuiScreen.I().formCount; ++i)
            {
                GuiForm f = GuiScreen.I().GetForm(i);
                if (f.isShow)
                    f.RenderDebug();
            }
            // 点中的控件画在它画出的地方: 它的框加上所在容器(表单, 列表)的原点
            Vector2? o = null;
            // The first shown form that contains the pick supplies its origin, and the loop stops
            // once one is found.
            for (int i = 0; i < GuiScreen.I().formCount && _select != null && o == null; ++i)
            {
                GuiForm f = GuiScreen.I().GetForm(i);
                if (f.isShow)
                    o = f.Origin(_select);
            }
            if (o != null)
            {
                Rect r = new Rect(o.Value.x + _select.showRect.x, o.Value.y + _select.showRect.y, _select.showRect.width, _select.showRect.height);
                GUI.Box(r, string.Format("{0} {1},{2},{3},{4}", _select.logName, r.x, r.y, r.width, r.height), styleUi);
            }
        }

        public void Update()
        {
            if (!Input.GetMouseButtonDown(0))
                return;
            // Input.mousePosition counts y from the bottom, so it is flipped into GUI coordinates,
            // which count from the top.
            Vector2 pos = new Vector2(Input.mousePosition.x, GuiDesktop.I().size.y - Input.mousePosition.y);
            _select = null;
            for (int i = 0; i < GuiScreen.I().formCount && _select == null; ++i)
            {
                GuiForm f = GuiScreen.I().GetForm(i);
                if (f.isShow)
                    _select = f.layer.HitComponent(pos);
            }
        }
    }
}
