/*
 * Single-line text box that stores the result of GUI.TextField each frame so that edits persist,
 * and is disabled while its form takes no input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 单行编辑
    public class GuiEditLine : SKY.GuiComponent
    {
        public string text { get; set; } = "";

        public override void Render()
        {
            bool enabled = GUI.enabled;
            GUI.enabled = enabled && IsNormal();
            text = GUI.TextField(_show_rect, text);
            GUI.enabled = enabled;
        }
    }
}
