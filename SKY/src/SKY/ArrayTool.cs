/*
 * Random helpers over arrays and lists, all built on Maths.Rand.
 */
using System.Collections.Generic;

namespace SKY
{
    public static class ArrayTool
    {
        public static void RandomShuffle<T>(T[] array)
        {
            // Count 0 shuffles the whole array.
            RandomShuffle(array, 0, 0);
        }

        // count 不大于 0 时洗到末尾
        public static void RandomShuffle<T>(IList<T> list, int start, int count)
        {
            int end = count > 0 ? start + count : list.Count;
            // From the end down to start + 1, each slot swaps with one drawn by Maths.Rand(start,
            // i + 1); start 2, count 3 shuffles slots 2 to 4 only.
            for (int i = end - 1; i > start; i--)
            {
                int j = Maths.Rand(start, i + 1);
                T t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
        }

        public static T Rand<T>(this T[] array)
        {
            // 空数组给默认值
            return array.Length > 0 ? array[Maths.Rand(0, array.Length)] : default(T);
        }
    }
}
