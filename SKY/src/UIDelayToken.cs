/*
 * Each time the object is enabled, walks the array in order: it waits each entry's delay, then
 * parses its keyword through TokenGame and runs any resulting token on this GameObject. Delays add
 * up, so 1 s and 2 s fire at 1 s and 3 s.
 */
using SKY;
using System;
using System.Collections;
using UnityEngine;

public class UIDelayToken : MonoBehaviour
{
    [Serializable]
    public struct 延迟关键字
    {
        public string 关键字;
        public float 延迟时间;
    }
    public 延迟关键字[] 执行数组;

    void OnEnable()
    {
        StartCoroutine(OnToken());
    }

    IEnumerator OnToken()
    {
        int i = 0;
        while (i < 执行数组.Length)
        {
            yield return new WaitForSeconds(执行数组[i].延迟时间);
            TokenBase t = TokenGame.I().Parse(执行数组[i].关键字);
            if (t != null)
            {
                t.Exec(gameObject);
            }
            i++;
        }
    }
}
