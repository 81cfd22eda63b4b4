using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class ArrayTool
    {
        public static void RandomShuffle<T>(T[] array) { throw new NotImplementedException(); }
        public static void RandomShuffle<T>(IList<T> list, int start, int count) { throw new NotImplementedException(); }
        public static T Rand<T>(this T[] array) { throw new NotImplementedException(); }
    }
}
