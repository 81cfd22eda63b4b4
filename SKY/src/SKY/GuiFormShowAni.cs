/*
 * Slides a form down from just above the screen top into its rect over 0.3 seconds; OnShow resets
 * the slide and Start queues the per-frame step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 表单显示时从桌面上方滑到原位置
    public class GuiFormShowAni
    {
        const float TIME = 0.3f;
        private GuiForm _form;
        private Rect _to;
        private float _time = -1;

        public void OnShow(GuiForm form)
        {
            // The target rect is taken only when idle, so a re-show during a slide aims at the
            // first spot, not at the half-moved rect.
            if (_time < 0)
                _to = form.showRect;
            _form = form;
            _time = 0;
            form.showRect = new Rect(_to.x, -_to.height, _to.width, _to.height);
        }

        // 之后每帧由GuiActionManage推动
        public void Start()
        {
            GuiActionManage.I().actions.Add(_Update);
        }

        private bool _Update()
        {
            if (_time >= 0)
            {
                _time = Math.Min(_time + Time.deltaTime, TIME);
                // y runs linearly from -height to _to.y: halfway, with _to.y = 100 and height 50,
                // y = -50 + 150 * 0.5 = 25.
                float y = -_to.height + (_to.y + _to.height) * _time / TIME;
                _form.showRect = new Rect(_to.x, y, _to.width, _to.height);
                if (_time >= TIME)
                    _time = -1;
            }
            // Returning false keeps the step queued, and it idles once _time is back at -1.
            return false;
        }
    }
}
