/*
 * Holds child controls, draws the shown ones, finds them by name and maps points and offsets
 * through nested containers. Child rects are relative to childOrigin, which Hit subtracts on the
 * way down and Origin adds on the way back up.
 */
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
            // Adding the same control twice is refused and returns false.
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

        // 子控件坐标的原点, 在容器所在的坐标里: 窗口,区域表单和列表的子控件以容器左上角为原点, 普通表单的子控件就在容器的坐标里
        private Vector2 childOrigin
        {
            get
            {
                GuiForm f = this as GuiForm;
                return f == null || f.type != GuiForm.Type.None ? new Vector2(_show_rect.x, _show_rect.y) : Vector2.zero;
            }
        }

        // c 所在容器的原点(c.showRect 以它为原点), 在本容器所在的坐标里; c 不在其中时为 null
        public Vector2? Origin(GuiComponent c)
        {
            foreach (GuiComponent child in _childs)
            {
                // The search runs depth first in add order, and each level adds its childOrigin on
                // the way out, so a control two containers deep gets both offsets summed.
                Vector2? inner = child == c ? Vector2.zero : (child as GuiContainer)?.Origin(c);
                if (inner != null)
                    return childOrigin + inner.Value;
            }
            return null;
        }

        // pos在容器所在的坐标里
        public GuiComponent Hit(Vector2 pos)
        {
            Vector2 o = childOrigin;
            pos = new Vector2(pos.x - o.x, pos.y - o.y);

            // Walks backward so that the child drawn last, which is on top, wins. A hit container
            // is searched first, and the container itself is returned when none of its children is
            // hit.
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
