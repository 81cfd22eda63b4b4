/*
 * Lays children out as a column of fixed cells and clips their drawing to its own rect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 列表: 子控件按加入次序自上而下排成unitSize大小的格子, 超出的部分看不到
    public class GuiList : SKY.GuiContainer
    {
        public Vector2 size { get { return new Vector2(_show_rect.width, _show_rect.height); } }
        public Vector2 unitSize { get; set; }

        public override bool Add(GuiComponent c)
        {
            // Each child goes in the next cell, so the third child gets y = 2 * unitSize.y;
            // unitSize must be set before children are added.
            c.showRect = new Rect(0, _childs.Count * unitSize.y, unitSize.x, unitSize.y);
            return base.Add(c);
        }

        public void Clear()
        {
            _childs.Clear();
        }

        public override void Render()
        {
            // BeginGroup makes the children's rects relative to the list's corner and clips them
            // to it.
            GUI.BeginGroup(_show_rect);
            base.Render();
            GUI.EndGroup();
        }
    }
}
