/*
 * A shared random source plus small integer, angle and vector helpers. Both Rand overloads draw
 * from one System.Random, which RandomNowTickSeed replaces with one seeded from the tick count.
 */
using System;
using UnityEngine;

namespace SKY
{
    public static class Maths
    {
        static System.Random _rand = new System.Random();

        // [min, max)
        public static int Rand(int min, int max)
        {
            // System.Random.Next returns min when max equals min, and throws when max is below
            // min.
            return _rand.Next(min, max);
        }

        public static float Rand(float min, float max)
        {
            return min + (float)_rand.NextDouble() * (max - min);
        }

        // 环上两点的距离: 6 格里 0 和 5 相距 1
        public static int ModDistance(int mod, int a, int b)
        {
            // Adding mod before the second % keeps negative differences in range: with mod 6, a =
            // 0 and b = 4, d = ((-4) % 6 + 6) % 6 = 2, and min(2, 4) = 2.
            int d = ((a - b) % mod + mod) % mod;
            return Math.Min(d, mod - d);
        }

        // 只算 x,y
        public static float Distance2D(Vector3 a, Vector3 b)
        {
            return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
        }

        public static void RandomNowTickSeed()
        {
            _rand = new System.Random(Environment.TickCount);
        }

        // 层号合成层遮罩
        public static int MaskMerge(params int[] layers)
        {
            int mask = 0;
            foreach (int layer in layers) mask |= 1 << layer;
            return mask;
        }

        // 从 from 看向 to 的 z 角度(度), 再加 offsetAngle: 图片朝上时用 -90
        public static Vector3 SpriteEulerAngles(Vector3 from, Vector3 to, float offsetAngle)
        {
            return new Vector3(0, 0, (float)(Math.Atan2(to.y - from.y, to.x - from.x) * 180 / Math.PI) + offsetAngle);
        }

        // 0..359
        public static int FixAngle(int angle)
        {
            // C# % keeps the sign of the dividend, so -30 % 360 is -30; adding 360 and taking %
            // again gives 330.
            return (angle % 360 + 360) % 360;
        }

        // a 到 b 的最近角差, -179..180
        public static int AngleDistance(int a, int b)
        {
            int d = FixAngle(a - b);
            // Folds 181..359 into the negatives: a = 10, b = 350 gives FixAngle(-340) = 20, while
            // a = 350, b = 10 gives 340 - 360 = -20.
            return d > 180 ? d - 360 : d;
        }

        public static float AngleToRadian(float angle)
        {
            return angle * Mathf.PI / 180f;
        }
    }
}
