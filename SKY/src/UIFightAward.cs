using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// The fight's award panel, closed as a game starts.
public class UIFightAward : UIBase
{
    public UIFightAward()
    {
        _form = NGuiForm.FindForm("FightAward");
        _form.isShow = false;
    }

    public static UIFightAward I()
    {
        return Singleton<UIFightAward>.Instance;
    }

    public void NewPlayer()
    {
        _form.isShow = false;
    }
}
