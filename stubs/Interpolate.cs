// Stand-in for the community script Interpolate (Catmull-Rom spline).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interpolate
{
    public static Vector3 CatmullRom(Vector3 previous, Vector3 start, Vector3 end, Vector3 next, float elapsedTime, float duration) { throw new NotImplementedException(); }
    public static double CatmullRom(double previous, double start, double end, double next, float elapsedTime, float duration) { throw new NotImplementedException(); }
}
