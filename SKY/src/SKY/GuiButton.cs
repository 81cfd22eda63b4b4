/*
 * Draws a text button and raises ClickEvent on a click while its form takes input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiButton : SKY.GuiComponent
    {
        public event GuiButton.ClickEventHandler ClickEvent;
        public string text { get; set; }
        public object tag { get; set; }
        public delegate void ClickEventHandler(GuiButton sender);

        public override void Render()
        {
            // GUI.enabled is saved and restored so that a blocked form greys out only this button,
            // not the controls drawn after it.
            bool enabled = GUI.enabled;
            GUI.enabled = enabled && IsNormal();
            bool click = GUI.Button(_show_rect, text);
            GUI.enabled = enabled;
            if (click && ClickEvent != null)
                ClickEvent(this);
        }
    }
}
