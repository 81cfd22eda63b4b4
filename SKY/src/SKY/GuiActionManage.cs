/*
 * Runs queued per-frame GUI actions from one shared instance and drops each action once it returns
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 每帧执行排队的GUI动作, 返回true的执行完移除
    public class GuiActionManage
    {
        private static GuiActionManage _instance = new GuiActionManage();
        internal List<Func<bool>> actions = new List<Func<bool>>();

        public static GuiActionManage I()
        {
            return _instance;
        }

        // 执行中新加的动作下一帧才执行
        public void Update()
        {
            // The list is swapped out before running so actions may add to it; the survivors keep
            // their order ahead of anything added meanwhile.
            List<Func<bool>> run = actions;
            List<Func<bool>> keep = new List<Func<bool>>();
            actions = new List<Func<bool>>();
            foreach (Func<bool> a in run)
            {
                if (!a())
                    keep.Add(a);
            }
            keep.AddRange(actions);
            actions = keep;
        }
    }
}
