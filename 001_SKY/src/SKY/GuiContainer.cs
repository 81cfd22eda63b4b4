using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 控件容器, 按加入次序绘制, 后加的在上
    public class GuiContainer : SKY.GuiComponent
    {
        protected List<GuiComponent> _childs = new List<GuiComponent>();

        public virtual bool Add(GuiComponent c)
        {
            if (_childs.Contains(c))
                return false;
            _childs.Add(c);
            return true;
        }

        public virtual GuiComponent Find(string name)
        {
            foreach (GuiComponent c in _childs)
            {
                if (c.name == name)
                    return c;
            }
            return null;
        }

        // pos在容器所在的坐标里; 窗口,区域表单和列表的子控件以容器左上角为原点
        public GuiComponent Hit(Vector2 pos)
        {
            GuiForm f = this as GuiForm;
            if (f == null || f.type != GuiForm.Type.None)
                pos = new Vector2(pos.x - _show_rect.x, pos.y - _show_rect.y);

            for (int i = _childs.Count - 1; i >= 0; --i)
            {
                GuiComponent c = _childs[i];
                if (c.isShow && c.showRect.Contains(pos))
                {
                    GuiContainer sub = c as GuiContainer;
                    return (sub == null ? null : sub.Hit(pos)) ?? c;
                }
            }
            return null;
        }

        public override void Render()
        {
            foreach (GuiComponent c in _childs)
            {
                if (c.isShow)
                    c.Render();
            }
        }
    }
}
