using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ColliderRandPos
{
    public static Vector3 Rand(Transform box) { throw new NotImplementedException(); }
    public void SetObject(Transform box) { throw new NotImplementedException(); }
    public Vector3 GetRandPos() { throw new NotImplementedException(); }
}
