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
        double t = elapsedTime / duration, t2 = t * t, t3 = t2 * t;
        return 0.5 * (2 * start + (end - previous) * t + (2 * previous - 5 * start + 4 * end - next) * t2 + (3 * start - previous - 3 * end + next) * t3);
    }
}
