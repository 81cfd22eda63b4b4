using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// The cover over a stage's scene change: the switch runs under it, and it opens once the new scene is ready.
public class UISceneSwitch : UIBase
{
    public UISceneSwitch()
    {
        _form = NGuiForm.FindForm("SceneSwitch");
        _form.isShow = false;
    }

    public static UISceneSwitch I()
    {
        return Singleton<UISceneSwitch>.Instance;
    }

    public void Show(Action onSwitch, Func<bool> isReady)
    {
        RPGApp.StartCoroutine(_Switch(onSwitch, isReady));
    }

    IEnumerator _Switch(Action onSwitch, Func<bool> isReady)
    {
        _form.isShow = true;
        yield return 1;
        onSwitch();
        while (!isReady())
            yield return 1;
        _form.isShow = false;
    }
}
