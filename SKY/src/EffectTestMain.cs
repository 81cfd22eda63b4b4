/*
 * Each frame faces the main camera, then tips 90 degrees about left.
 */
using UnityEngine;
using SKY;

public class EffectTestMain : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(Camera.main.transform);  //该对象始终面对镜头
        transform.Rotate(Vector3.left, 90); //再绕左轴旋转 (角度)
    }
}
