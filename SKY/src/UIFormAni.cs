/*
 * On each enable, calls Play with the current layer-0 state of every animator in the array; a null
 * array is skipped.
 */
using UnityEngine;

public class UIFormAni : MonoBehaviour
{
    public Animator[] 界面显示动画;

    void OnEnable()//每次界面开启的时候播放一下动画
    {
        if (界面显示动画 != null)
        {
            for (int i = 0; i < 界面显示动画.Length; i++)
            {
                AnimatorStateInfo info = 界面显示动画[i].GetCurrentAnimatorStateInfo(0);//拿到当前动画信息
                界面显示动画[i].Play(info.fullPathHash);//播放
            }
        }
    }
}
