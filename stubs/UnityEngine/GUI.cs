// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI): Unity cannot be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is drawn: each control appends a line to Host.drawn. A click from Host works a
    /// control in the same pass, rather than through Unity's separate mouse-down and mouse-up
    /// events.
    /// </summary>
    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip;

        public GUIContent() { }
        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text;
            this.image = image;
            this.tooltip = tooltip;
        }
    }

    // 样式只记名字
    public sealed class GUIStyle
    {
        public string name;
        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
    }

    // 本次GUI处理的事件: 主机键入时带回车
    public sealed class Event
    {
        public static Event current { get; } = new Event();
        public KeyCode keyCode { get; set; }
    }

    public class GUI
    {
        /// <summary>
        /// Both colours are only stored, so nothing drawn here is tinted, unlike in Unity.
        /// </summary>
        public static Color contentColor { get; set; }
        public static Color backgroundColor { get; set; }
        public static bool enabled { get; set; } = true;
        public delegate void WindowFunction(int id);

        class Win
        {
            public int id;
            public Rect rect;
            public WindowFunction func;
            public string title;
            public bool enabled;
        }

        // 当前组的原点和可见区域(屏幕坐标)
        static Vector2 _origin;
        static Rect _clip;
        static Stack<KeyValuePair<Vector2, Rect>> _groups = new Stack<KeyValuePair<Vector2, Rect>>();
        // 本次处理的点击(用掉即空), 落在上次窗口里的点击留给窗口, 键入的文字
        static Vector2? _click, _window_click;
        static string _typed;
        // 文本框按次序编号, 有焦点的那个收键入
        static int _text_id, _focus = -1;
        // 窗口在处理结束时按前后次序执行(最前的先收点击), 拖动后的位置下次Window返回
        static List<Win> _wins = new List<Win>();
        static List<int> _z = new List<int>();
        static Dictionary<int, Rect> _moved = new Dictionary<int, Rect>();
        static List<Rect> _last_wins = new List<Rect>();
        static Win _win;
        static int _drag = -1;
        static Vector2 _drag_from;
        static bool _press, _button;

        internal static void BeginPass(Vector2? click, string typed)
        {
            _origin = Vector2.zero;
            _clip = new Rect(0, 0, Host.screenWidth, Host.screenHeight);
            _groups.Clear();
            enabled = true;
            _click = click;
            _window_click = null;
            foreach (Rect r in _last_wins)
            {
                if (click != null && r.Contains(click.Value))
                {
                    _window_click = click;
                    _click = null;
                }
            }
            _typed = typed;
            Event.current.keyCode = typed != null ? KeyCode.Return : KeyCode.None;
            _text_id = 0;
            // 点击别处失去焦点
            if (click != null)
                _focus = -1;
            _press = Host.mouseButtons[0] && !_button;
            _button = Host.mouseButtons[0];
            if (!_button)
                _drag = -1;
        }

        internal static void EndPass()
        {
            if (_window_click != null)
                _click = _window_click;
            _wins.Sort((a, b) => _z.IndexOf(a.id).CompareTo(_z.IndexOf(b.id)));
            _last_wins.Clear();
            foreach (Win w in _wins)
            {
                _win = w;
                enabled = w.enabled;
                _groups.Clear();
                _origin = Vector2.zero;
                _clip = new Rect(0, 0, Host.screenWidth, Host.screenHeight);
                _Draw("Window", w.rect, w.title);
                BeginGroup(w.rect);
                try
                {
                    w.func(w.id);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                // 点在窗口上: 窗口收下点击并到最前
                if (_click != null && w.rect.Contains(_click.Value))
                {
                    _click = null;
                    BringWindowToFront(w.id);
                }
                _last_wins.Add(w.rect);
            }
            _wins.Clear();
            _win = null;
            enabled = true;
        }

        static Rect _Screen(Rect r)
        {
            return new Rect(r.x + _origin.x, r.y + _origin.y, r.width, r.height);
        }

        // 主机的点击落在可用控件里(且在组的可见区域内)时用掉它
        static bool _Hit(Rect r)
        {
            if (!enabled || _click == null || !_Screen(r).Contains(_click.Value) || !_clip.Contains(_click.Value))
                return false;
            _click = null;
            return true;
        }

        static void _Draw(string kind, Rect r, string text)
        {
            Rect s = _Screen(r);
            Host.drawn.Add(string.Format("{0} {1},{2},{3},{4} {5}", kind, s.x, s.y, s.width, s.height, text));
        }

        static string _Text(string kind, Rect r, string text, string enter)
        {
            int id = _text_id++;
            if (_Hit(r))
                _focus = id;
            if (_focus == id && _typed != null && enabled)
            {
                text += _typed + enter;
                _typed = null;
            }
            _Draw(kind, r, text);
            return text;
        }

        public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, GUIContent content)
        {
            return Window(id, clientRect, func, content, "window");
        }

        /// <summary>
        /// style and the content's image and tooltip are ignored, and only the title text is kept.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, GUIContent title, GUIStyle style)
        {
            Rect r;
            if (_moved.TryGetValue(id, out r))
                _moved.Remove(id);
            else
                r = clientRect;
            _wins.Add(new Win { id = id, rect = r, func = func, title = title.text, enabled = enabled });
            if (!_z.Contains(id))
                _z.Insert(0, id);
            return r;
        }

        // 按下左键时鼠标在窗口的拖动区内就开始拖, 松开为止窗口随鼠标移动
        public static void DragWindow(Rect position)
        {
            Vector2 m = new Vector2(Host.mousePosition.x, Host.screenHeight - Host.mousePosition.y);
            if (_drag == -1 && _press && _Screen(position).Contains(m) && _clip.Contains(m))
            {
                _drag = _win.id;
                _drag_from = m;
            }
            if (_drag == _win.id && _button)
            {
                Rect r = _win.rect;
                r.x += m.x - _drag_from.x;
                r.y += m.y - _drag_from.y;
                _drag_from = m;
                _moved[_win.id] = r;
            }
        }

        public static void DragWindow()
        {
            DragWindow(new Rect(0, 0, _win.rect.width, _win.rect.height));
        }

        public static void BringWindowToFront(int windowID)
        {
            _z.Remove(windowID);
            _z.Insert(0, windowID);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            _Draw("Box", position, text);
        }

        public static void Label(Rect position, string text)
        {
            _Draw("Label", position, text);
        }

        public static bool Button(Rect position, string text)
        {
            _Draw("Button", position, text);
            return _Hit(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            _Draw("Toggle", position, (value ? "[x] " : "[ ] ") + text);
            return _Hit(position) ? !value : value;
        }

        public static string TextField(Rect position, string text)
        {
            // Typed text always goes at the end of the field, with no caret or selection as in
            // Unity.
            return _Text("TextField", position, text, "");
        }

        public static string TextArea(Rect position, string text)
        {
            return _Text("TextArea", position, text, "\n");
        }

        public static void BeginGroup(Rect position)
        {
            _groups.Push(new KeyValuePair<Vector2, Rect>(_origin, _clip));
            Rect s = _Screen(position);
            float x = Math.Max(s.x, _clip.x), y = Math.Max(s.y, _clip.y);
            _clip = new Rect(x, y,
                Math.Max(0, Math.Min(s.x + s.width, _clip.x + _clip.width) - x),
                Math.Max(0, Math.Min(s.y + s.height, _clip.y + _clip.height) - y));
            _origin = new Vector2(s.x, s.y);
        }

        public static void EndGroup()
        {
            KeyValuePair<Vector2, Rect> g = _groups.Pop();
            _origin = g.Key;
            _clip = g.Value;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            _Draw("Texture", position, image.name);
        }
    }

    public static partial class Host
    {
        // 下一次GUI处理收到的点击(GUI坐标: 原点左上)和键入的文字
        static Vector2? _click;
        static string _typed;
        // 上一次GUI处理画出的控件, 一个一行: 种类 屏幕矩形 文字
        public static List<string> drawn = new List<string>();

        public static void Click(Vector2 guiPoint)
        {
            _click = guiPoint;
        }

        // 文字加回车, 给有焦点的文本框
        public static void Type(string text)
        {
            _typed = text;
        }

        // 执行活动脚本的OnGUI
        public static void GUIPass()
        {
            drawn.Clear();
            GUI.BeginPass(_click, _typed);
            _click = null;
            _typed = null;
            Broadcast("OnGUI");
            GUI.EndPass();
        }
    }
}
