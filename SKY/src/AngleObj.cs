using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 朝向: 整个模型在X-Y平面里转, 上方是瞄准的方向
/// </summary>
public class AngleObj
{
    public static AngleObj model = new AngleObj();

    public Vector3 GetAimDir(MonsterObj obj)
    {
        return obj.moveDir;
    }

    // angleSpeed is degrees a second; 0 or less turns at once
    public void Look(MonsterObj obj, Vector3 target, float angleSpeed)
    {
        Vector3 angle = obj.trans.eulerAngles;
        float z = Maths.SpriteEulerAngles(obj.trans.position, target, -90).z;
        angle.z = angleSpeed > 0 ? Mathf.MoveTowardsAngle(angle.z, z, angleSpeed * Time.deltaTime) : z;
        obj.trans.eulerAngles = angle;
    }
}
