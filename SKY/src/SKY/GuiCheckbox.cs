/*
 * Draws a toggle whose checked state is kept across frames in _is_select.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiCheckbox : SKY.GuiComponent
    {
        private bool _is_select;
        public string text { get; set; }
        public bool IsSelect { get { return _is_select; } }

        public override void Render()
        {
            bool enabled = GUI.enabled;
            GUI.enabled = enabled && IsNormal();
            // GUI.Toggle returns the new state, so storing it each frame is what makes a click
            // stick.
            _is_select = GUI.Toggle(_show_rect, _is_select, text);
            GUI.enabled = enabled;
        }
    }
}
