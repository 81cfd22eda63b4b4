/*
 * Multi-line text box whose text is read back from GUI.TextArea each frame, and which is greyed
 * out while its form takes no input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 多行编辑
    public class GuiEditArea : SKY.GuiComponent
    {
        public string text { get; set; } = "";

        public override void Render()
        {
            bool enabled = GUI.enabled;
            GUI.enabled = enabled && IsNormal();
            text = GUI.TextArea(_show_rect, text);
            GUI.enabled = enabled;
        }
    }
}
