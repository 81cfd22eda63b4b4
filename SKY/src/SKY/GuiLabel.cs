/*
 * Draws its text as a plain label in its rect, with no input handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiLabel : SKY.GuiComponent
    {
        public string text { get; set; }

        public override void Render()
        {
            GUI.Label(_show_rect, text);
        }
    }
}
