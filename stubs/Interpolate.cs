// Stand-in for the community script Interpolate (Catmull-Rom spline).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interpolate
{
    // point between start and end at elapsedTime/duration, previous and next shape the tangents
    public static Vector3 CatmullRom(Vector3 previous, Vector3 start, Vector3 end, Vector3 next, float elapsedTime, float duration)
    {
        return new Vector3((float)CatmullRom(previous.x, start.x, end.x, next.x, elapsedTime, duration),
            (float)CatmullRom(previous.y, start.y, end.y, next.y, elapsedTime, duration),
            (float)CatmullRom(previous.z, start.z, end.z, next.z, elapsedTime, duration));
    }

    public static double CatmullRom(double previous, double start, double end, double next, float elapsedTime, float duration)
    {
        // Hermite form, tangents (end - previous) / 2 and (next - start) / 2: at t = 0 and t = 1 the other terms are
        // 0, so it gives start and end exactly, even for millisecond time stamps
        double t = elapsedTime / duration, t2 = t * t, t3 = t2 * t;
        return (2 * t3 - 3 * t2 + 1) * start + (3 * t2 - 2 * t3) * end + (t3 - 2 * t2 + t) * (end - previous) / 2 + (t3 - t2) * (next - start) / 2;
    }
}
