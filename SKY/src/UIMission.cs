using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// The mission panel: shown as a game starts, for Define.MISSION_SHOW_TIME seconds.
public class UIMission : UIBase
{
    public UIMission()
    {
        _form = NGuiForm.FindForm("Mission");
        _form.isShow = false;
    }

    public static UIMission I()
    {
        return Singleton<UIMission>.Instance;
    }

    public void NewPlayer()
    {
        _form.isShow = true;
        DelayAction.Exec(Define.MISSION_SHOW_TIME, Hide, RealRunTime.TIME);
    }
}
