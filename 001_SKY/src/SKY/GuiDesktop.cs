using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class GuiDesktop
    {
        public static GuiDesktop I() { throw new NotImplementedException(); }
        public static void Switch(GuiDesktop desktop) { throw new NotImplementedException(); }
        public string name { get; }
        public GUISkin skin { get; set; }
        public Vector2 size { get; }
        public void PlaySound(GuiSound.Type type, string sound) { throw new NotImplementedException(); }
        public GuiForm ModalForm() { throw new NotImplementedException(); }
        public void Show(GuiForm form, int layerId) { throw new NotImplementedException(); }
        public void ShowModal(GuiForm form) { throw new NotImplementedException(); }
        public void Render() { throw new NotImplementedException(); }
    }
}
