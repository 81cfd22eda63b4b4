/*
 * Places controls by rect arithmetic from the desktop size and remembers the last placed control
 * in _last, so the next one can be set below or beside it. AlignPos starts such a chain, and
 * AlignLastUi continues it and needs an earlier call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 按桌面和上一个对齐的控件摆放控件
    public static class GuiUtil
    {
        private static GuiComponent _last;

        public static Rect deskRect { get { return new Rect(0, 0, GuiDesktop.I().size.x, GuiDesktop.I().size.y); } }
        public static Vector2 deskRightTop { get { return new Vector2(GuiDesktop.I().size.x, 0); } }
        public static Vector2 deskTopCenter { get { return new Vector2(GuiDesktop.I().size.x / 2, 0); } }
        public static GuiComponent lastAlignUi { get { return _last; } }

        public static Rect Margin(Rect rect, float left, float top, float right, float bottom)
        {
            // Shrinks the rect inward by each margin: Margin((0,0,100,50), 5,5,5,5) gives
            // (5,5,90,40).
            return new Rect(rect.x + left, rect.y + top, rect.width - left - right, rect.height - top - bottom);
        }

        // Left: 控件在pos的左边, 右边缘在pos.x+x
        public static void AlignPos(GuiComponent ui, Vector2 pos, GuiUtil.AlignDir dir, float x, float y, float width, float height)
        {
            // With width 80, pos.x 200 and x 0, the rect spans from 120 to 200.
            ui.showRect = new Rect(pos.x + x - width, pos.y + y, width, height);
            _last = ui;
        }

        // 放在上一个对齐控件的下边或右边, 隔space; 宽高小于0时用上一个的
        public static void AlignLastUi(GuiComponent ui, GuiUtil.AlignRect align, float space, float width = -1, float height = -1)
        {
            Rect last = _last.showRect;
            if (width < 0)
                width = last.width;
            if (height < 0)
                height = last.height;
            // Bottom keeps the x of the last control, and Right keeps its y.
            ui.showRect = align == AlignRect.Bottom ?
                new Rect(last.x, last.y + last.height + space, width, height) :
                new Rect(last.x + last.width + space, last.y, width, height);
            _last = ui;
        }

        public enum AlignDir
        {
            Left = 0,
        }
        public enum AlignRect
        {
            Bottom = 0,
            Right = 1,
        }
    }
}
