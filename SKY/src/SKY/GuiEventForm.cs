/*
 * Wraps a form and a handler; Start queues a one-shot action that calls the handler with that form
 * and then drops itself by returning true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 表单的延迟动作, 下一次GuiScreen.Update时执行
    public class GuiEventForm
    {
        private GuiForm _form;

        public GuiEventForm(GuiForm form)
        {
            _form = form;
        }

        public GuiForm.EventHandler handler;

        public void Start()
        {
            GuiActionManage.I().actions.Add(() =>
            {
                handler(_form);
                return true;
            });
        }
    }
}
