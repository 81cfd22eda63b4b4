// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI): Unity cannot be had here.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent() { throw new NotImplementedException(); }
        public GUIContent(string text, Texture image, string tooltip) { throw new NotImplementedException(); }
    }

    public sealed class GUIStyle
    {
        public static implicit operator GUIStyle(string str) { throw new NotImplementedException(); }
    }

    public class GUI
    {
        public static Color contentColor { get; set; }
        public static Color backgroundColor { get; set; }
        public static bool enabled { get; set; }
        public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, GUIContent content) { throw new NotImplementedException(); }
        public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, GUIContent title, GUIStyle style) { throw new NotImplementedException(); }
        public static void DragWindow() { throw new NotImplementedException(); }
        public static void DragWindow(Rect position) { throw new NotImplementedException(); }
        public static void BringWindowToFront(int windowID) { throw new NotImplementedException(); }
        public static void Box(Rect position, string text, GUIStyle style) { throw new NotImplementedException(); }
        public static void BeginGroup(Rect position) { throw new NotImplementedException(); }
        public static void EndGroup() { throw new NotImplementedException(); }
        public static void DrawTexture(Rect position, Texture image) { throw new NotImplementedException(); }
        public delegate void WindowFunction(int id);
    }

}
