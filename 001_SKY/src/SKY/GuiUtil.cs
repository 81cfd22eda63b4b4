using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class GuiUtil
    {
        public static Rect deskRect { get; }
        public static Vector2 deskRightTop { get; }
        public static Vector2 deskTopCenter { get; }
        public static GuiComponent lastAlignUi { get; }
        public static Rect Margin(Rect rect, float left, float top, float right, float bottom) { throw new NotImplementedException(); }
        public static void AlignPos(GuiComponent ui, Vector2 pos, GuiUtil.AlignDir dir, float x, float y, float width, float height) { throw new NotImplementedException(); }
        public static void AlignLastUi(GuiComponent ui, GuiUtil.AlignRect align, float space, float width = -1, float height = -1) { throw new NotImplementedException(); }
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
