/*
 * Draws a draggable console window over the bottom of the screen, fed by a GMConsole that has its
 * commands registered. Render toggles the window from a fixed button and draws it, and
 * _RenderWindow shows the newest lines that fit and then runs the typed command on Return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    // 控制台窗口: 最近的行和一个输入行, 回车执行输入的指令; 右下角的按钮打开/关上它
    public class GuiConsole
    {
        private bool _is_open;
        const int ID = 10000;
        const float LINE = 20;
        private GMConsole _gm = new GMConsole();
        private Rect _rect;
        private string _input = "";

        public GuiConsole()
        {
            _gm.RegeditFunc();
            _gm.SetCmdType("表达式", "e");
            CSharpScript.RegeditGMConsoleFunc(_gm);
            Vector2 size = GuiDesktop.I().size;
            // The window starts full width and 260 high, with its bottom at size.y - 30, so the
            // toggle button at size.y - 25 stays clear of it.
            _rect = new Rect(0, size.y - 290, size.x, 260);
        }

        public void Render()
        {
            Vector2 size = GuiDesktop.I().size;
            if (GUI.Button(new Rect(size.x - 70, size.y - 25, 60, 20), "控制台"))
                _is_open = !_is_open;
            if (_is_open)
                _rect = GUI.Window(ID, _rect, _RenderWindow, new GUIContent("控制台", null, null));
        }

        private void _RenderWindow(int id)
        {
            // 60 pixels are kept for the title and the input row: a 260-high window shows (260 -
            // 60) / 20 = 10 lines, the last ones in the list.
            int count = (int)((_rect.height - 60) / LINE);
            int start = Math.Max(0, _gm.lines.Count - count);
            for (int i = start; i < _gm.lines.Count; ++i)
            {
                GUI.Label(new Rect(10, 20 + (i - start) * LINE, _rect.width - 20, LINE), _gm.lines[i]);
            }

            _input = GUI.TextField(new Rect(10, _rect.height - 35, _rect.width - 20, 25), _input);
            if (Event.current.keyCode == KeyCode.Return && _input.Length > 0)
            {
                string cmd = _input;
                _input = "";
                _gm.Add("> " + cmd, 0);
                // A failing command is caught and shown as an error line instead of breaking the
                // GUI pass.
                try
                {
                    _gm.ParseCmd(cmd);
                }
                catch (Exception e)
                {
                    _gm.Add(e.Message, 2);
                }
            }
            GUI.DragWindow(new Rect(0, 0, _rect.width, 20));
        }
    }
}
