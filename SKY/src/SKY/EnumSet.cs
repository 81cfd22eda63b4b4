/*
 * Maps comma-separated names to single bits in order, so a set of names becomes an int mask that
 * can be tested for overlap.
 */
using System.Collections.Generic;

namespace SKY
{
    // 名字集合: 逗号分开的名字, 第 i 个名字是第 i 位
    public class EnumSet
    {
        Dictionary<string, int> _bits = new Dictionary<string, int>();

        public EnumSet(string define)
        {
            foreach (string name in (define ?? "").Split(','))
            {
                // Each non-blank trimmed name takes the next bit by count: "a, b,,c" gives a=1,
                // b=2, c=4.
                if (name.Trim().Length > 0) _bits[name.Trim()] = 1 << _bits.Count;
            }
        }

        // 一个或逗号分开的几个名字合成的位, 不认识的名字为 0
        public int Read(string name)
        {
            int bits = 0, bit;
            foreach (string n in name.Split(','))
            {
                if (_bits.TryGetValue(n.Trim(), out bit)) bits |= bit;
            }
            return bits;
        }

        /// <summary>
        /// True when the two masks share any bit.
        /// </summary>
        public static bool IsIntersect(int a, int b)
        {
            return (a & b) != 0;
        }
    }
}
