using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class AngleObj
{
    public static AngleObj model;
    public Vector3 GetAimDir(MonsterObj obj) { throw new NotImplementedException(); }
    public void Look(MonsterObj obj, Vector3 target, float angleSpeed) { throw new NotImplementedException(); }
}
