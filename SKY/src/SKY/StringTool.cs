/*
 * Forgiving parsers for text parameters: each returns a default instead of throwing on bad input.
 * Numbers use the invariant culture, so "1.5" parses the same on any locale. The array forms take
 * "" for a missing index, and that in turn parses to 0 or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class StringTool
    {
        // 解析不了时给 def
        public static float ToFloat(string s, float def = 0)
        {
            float v;
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
        }
        // 参数表的第 index 个, 没有时为 0
        public static float ToFloat(string[] arr, int index)
        {
            return ToFloat(ToString(arr, index));
        }
        public static int ToInt(string s, int def = 0)
        {
            int v;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
        }
        public static uint ToUInt(string s, uint def)
        {
            uint v;
            return uint.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
        }
        // true/false 或数字(非 0 为真)
        public static bool ToBool(string s, bool def)
        {
            bool b;
            if (bool.TryParse(s, out b)) return b;
            float f;
            // Example: "2" is true, "0.0" is false, "yes" falls back to def.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f != 0 : def;
        }
        public static bool ToBool(string[] arr, int index)
        {
            return ToBool(ToString(arr, index), false);
        }
        // "x,y,z", 缺的分量为 0
        public static Vector3 ToVector3(string s)
        {
            float[] f = ToArrayFloat(s);
            // Resize pads with zeros or cuts: "1,2" is (1, 2, 0), and a fourth value is dropped.
            Array.Resize(ref f, 3);
            return new Vector3(f[0], f[1], f[2]);
        }
        // keepEmpty 为真时保留空项(为 0)
        public static int[] ToArrayInt(this string s, char split = ',', bool keepEmpty = false)
        {
            if (string.IsNullOrEmpty(s)) return new int[0];
            // With keepEmpty "1,,3" gives [1, 0, 3], without it [1, 3]; an item that won't parse
            // becomes 0.
            return Array.ConvertAll(s.Split(new char[] { split }, keepEmpty ? StringSplitOptions.None : StringSplitOptions.RemoveEmptyEntries), p => ToInt(p.Trim()));
        }
        public static float[] ToArrayFloat(string s)
        {
            if (string.IsNullOrEmpty(s)) return new float[0];
            // Empty items are always removed here.
            return Array.ConvertAll(s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), p => ToFloat(p.Trim()));
        }
        // 参数重新用逗号连起来
        public static string ToString(string[] arr)
        {
            return Merge(arr, ",", 0, -1);
        }
        // 参数表的第 index 个, 没有时为 ""
        public static string ToString(string[] arr, int index)
        {
            return arr != null && index >= 0 && index < arr.Length ? arr[index] : "";
        }
        // end 为负数时一直到末尾
        public static string Merge(string[] arr, string separator, int start, int end)
        {
            // Example: with 4 items, start 1 and end -1 join items 1 to 3; an empty array gives
            // end -1 > start, so "".
            if (end < 0 || end >= arr.Length) end = arr.Length - 1;
            if (start > end) return "";
            return string.Join(separator, arr, start, end - start + 1);
        }
    }
}
