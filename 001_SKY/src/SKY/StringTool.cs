using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class StringTool
    {
        public static float ToFloat(string s, float def = 0) { throw new NotImplementedException(); }
        public static float ToFloat(string[] arr, int index) { throw new NotImplementedException(); }
        public static int ToInt(string s, int def = 0) { throw new NotImplementedException(); }
        public static uint ToUInt(string s, uint def) { throw new NotImplementedException(); }
        public static bool ToBool(string s, bool def) { throw new NotImplementedException(); }
        public static bool ToBool(string[] arr, int index) { throw new NotImplementedException(); }
        public static Vector3 ToVector3(string s) { throw new NotImplementedException(); }
        public static int[] ToArrayInt(this string s, char split = ',', bool flag = false) { throw new NotImplementedException(); }
        public static float[] ToArrayFloat(string s) { throw new NotImplementedException(); }
        // 参数重新用逗号连起来
        public static string ToString(string[] arr)
        {
            return Merge(arr, ",", 0, -1);
        }
        public static string ToString(string[] arr, int index) { throw new NotImplementedException(); }
        // end 为负数时一直到末尾
        public static string Merge(string[] arr, string separator, int start, int end)
        {
            if (end < 0 || end >= arr.Length) end = arr.Length - 1;
            if (start > end) return "";
            return string.Join(separator, arr, start, end - start + 1);
        }
    }
}
