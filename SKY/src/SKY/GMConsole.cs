/*
 * Records input echoes, command output and errors as display lines, keeping only the newest 200.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 控制台指令: 记下给它的行和指令输出的行
    public class GMConsole : SKY.GMCommand
    {
        const int MAX_LINE = 200;
        internal List<string> lines = new List<string>();

        public GMConsole()
        {
            // Text sent through LogEvent is stored as a plain type-0 line.
            LogEvent = (string text) => Add(text, 0);
        }

        // type: 0 指令输出, 1 结果, 2 错误
        public void Add(string text, int type)
        {
            lines.Add(type == 2 ? "错误:" + text : text);
            if (lines.Count > MAX_LINE)
                lines.RemoveAt(0);
        }
    }
}
