/*
 * Turns a command's argument text into an ordered list of parameters, each kept as a name (null
 * when unnamed) and a value string. The constructor splits with Split; readers then look values up
 * by name or position and convert them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 指令参数: 逗号分隔, 括号内的逗号不分隔, 名=值 为有名参数
    /// 有名参数按名称读取, 无名参数按位置读取
    /// </summary>
    public class ParseParam
    {
        List<string> _names = new List<string>();
        List<string> _values = new List<string>();

        internal ParseParam(string text)
        {
            foreach (string s in Split(text, ',')) {
                int eq = s.IndexOf('=');
                // 括号前的=才是参数名
                if (eq > 0 && (s.IndexOf('(') < 0 || eq < s.IndexOf('('))) {
                    _names.Add(s.Substring(0, eq).Trim());
                    _values.Add(s.Substring(eq + 1).Trim());
                } else {
                    _names.Add(null);
                    _values.Add(s);
                }
            }
        }

        // 按sep分隔, 跳过括号内的, 各段去空格
        internal static List<string> Split(string text, char sep)
        {
            List<string> ret = new List<string>();
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0) return ret;
            int depth = 0, start = 0;
            // Going one past the end with sep as the sentinel adds the last segment; "a," yields
            // "a" and "". A stray ')' drops depth below zero, and splitting still happens there.
            for (int i = 0; i <= text.Length; i++) {
                char c = i < text.Length ? text[i] : sep;
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == sep && depth <= 0) {
                    ret.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            return ret;
        }

        // 先找有名参数, 再取该位置的无名参数, 没有时为null
        public string ToString(uint index, string name = null)
        {
            if (name != null) {
                int i = _names.IndexOf(name);
                if (i >= 0) return _values[i];
            }
            // Positions count every parameter, named ones too; for "a, n=2, b" index 2 gives "b"
            // and index 1 gives null because that slot is named.
            if (index < _values.Count && _names[(int)index] == null) return _values[(int)index];
            return null;
        }

        public int ToInt(uint index, int def)
        {
            int ret;
            // Reads by position only, never by name.
            return int.TryParse(ToString(index), out ret) ? ret : def;
        }

        // 从index起的所有参数
        public string[] ToArray(uint index)
        {
            // Includes the values of named parameters in range, without their names.
            return index < _values.Count ? _values.GetRange((int)index, _values.Count - (int)index).ToArray() : new string[0];
        }

        public void Read(ref int value, uint index, int def = 0)
        {
            value = ToInt(index, def);
        }

        public void Read(ref float value, uint index, float def = 0)
        {
            Read(ref value, null, index, def);
        }

        public void Read(ref string value, uint index, string def = null)
        {
            value = ToString(index) ?? def;
        }

        public void Read(ref float value, string name, uint index, float def = 0)
        {
            float ret;
            // Parses with the invariant culture, so "0.5" reads the same on any locale.
            value = float.TryParse(ToString(index, name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ret) ? ret : def;
        }
    }
}
