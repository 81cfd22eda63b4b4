using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class Maths
    {
        public static int Rand(int min, int max) { throw new NotImplementedException(); }
        public static float Rand(float min, float max) { throw new NotImplementedException(); }
        public static int ModDistance(int mod, int a, int b) { throw new NotImplementedException(); }
        public static float Distance2D(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
        public static void RandomNowTickSeed() { throw new NotImplementedException(); }
        public static int MaskMerge(params int[] layers) { throw new NotImplementedException(); }
        public static Vector3 SpriteEulerAngles(Vector3 from, Vector3 to, float offsetAngle) { throw new NotImplementedException(); }
        public static int FixAngle(int angle) { throw new NotImplementedException(); }
        public static int AngleDistance(int a, int b) { throw new NotImplementedException(); }
        public static float AngleToRadian(float angle) { throw new NotImplementedException(); }
    }
}
