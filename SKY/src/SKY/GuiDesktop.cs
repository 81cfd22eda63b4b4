/*
 * Keeps the forms of one screen in layers sorted by ascending id and drawn in that order, under a
 * modal layer drawn last. One desktop is current at a time through Switch and I(), and it supplies
 * the screen size and the fallback sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 桌面: 按编号排列的表单层, 最上面是模态层
    public class GuiDesktop
    {
        private static GuiDesktop _desktop;
        private List<GuiLayer> _layers = new List<GuiLayer>();
        private GuiLayerModal _modal = new GuiLayerModal();
        private GuiSound _sound = new GuiSound();

        public GuiDesktop()
        {
            _modal.desktop = this;
        }

        public static GuiDesktop I()
        {
            // Null until Switch has been called.
            return _desktop;
        }

        public static void Switch(GuiDesktop desktop)
        {
            _desktop = desktop;
        }

        public string name { get; set; }
        public GUISkin skin { get; set; }
        /// <summary>
        /// Read from Host on each access, so it follows the current screen size.
        /// </summary>
        public Vector2 size { get { return new Vector2(Host.screenWidth, Host.screenHeight); } }

        // 没给声音时用桌面设的
        public void PlaySound(GuiSound.Type type, string sound)
        {
            if (string.IsNullOrEmpty(sound))
                sound = _sound.GetSound(type);
            if (!string.IsNullOrEmpty(sound))
                Sound.I().PlaySound(sound);
        }

        public GuiForm ModalForm()
        {
            return _modal.Modal();
        }

        // 负的层号当0层
        public void Show(GuiForm form, int layerId)
        {
            uint id = (uint)Math.Max(layerId, 0);
            int i = 0;
            // The insertion keeps _layers sorted by id and makes a layer only for a new id:
            // showing at 2 with layers 0 and 5 inserts a layer 2 between them.
            while (i < _layers.Count && _layers[i].id < id)
                ++i;
            if (i == _layers.Count || _layers[i].id != id)
            {
                _layers.Insert(i, new GuiLayer() { id = id, desktop = this });
            }
            _layers[i].Add(form);
        }

        public void ShowModal(GuiForm form)
        {
            _modal.Add(form);
        }

        public void Render()
        {
            foreach (GuiLayer layer in _layers)
                layer.Render();
            // Drawn after all the layers so that modal forms sit on top.
            _modal.ModelRender();
        }
    }
}
