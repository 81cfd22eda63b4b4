/*
 * Gives a random point on a BoxCollider's face in the box's X-Y plane, in world space, either
 * directly or through a stored box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 碰撞盒内的随机点: x, y 在盒子的范围内, z 取盒子中间 (盒子的父物体不缩放)
/// </summary>
public class ColliderRandPos
{
    Transform _box;

    public static Vector3 Rand(Transform box)
    {
        BoxCollider c = box.GetComponent<BoxCollider>();
        Vector3 size = c.size, center = c.center, scale = box.localScale;
        // Each of x and y is offset from the center by size times a value between -0.5 and 0.5,
        // then scaled by the box's own localScale; size x 4, center 0 and scale 2 give x between
        // -4 and 4.
        Vector3 local = new Vector3((center.x + size.x * Maths.Rand(-0.5f, 0.5f)) * scale.x, (center.y + size.y * Maths.Rand(-0.5f, 0.5f)) * scale.y, center.z * scale.z);
        // Rotated and added to the world position; a parent's scale is not applied.
        return box.position + box.rotation * local;
    }

    public void SetObject(Transform box)
    {
        _box = box;
    }

    public Vector3 GetRandPos()
    {
        return Rand(_box);
    }
}
