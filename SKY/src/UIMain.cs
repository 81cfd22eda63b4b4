using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// The main menu: its start button begins a fight.
public class UIMain : UIBase
{
    public UIMain()
    {
        _form = NGuiForm.FindForm("Main");
        UIEventListener.Get(_form.Find("btnStart").gameObject).onClick = delegate(GameObject b)
        {
            SceneMain.I().isShow = false;
            Player.I().NewPlayer(startTask);
        };
        UIEventListener.Get(_form.Find("btnReady").gameObject).onClick = delegate(GameObject b)
        {
            UIReady.I().Show();
        };
    }

    // the first game of a save (play count 0) is the tutorial, stage 0; later games start at 1
    public static uint startTask { get { return StringTool.ToInt(UserSave.I().Read("game", "playCount"), 0) == 0 ? 0u : 1u; } }

    public static UIMain I()
    {
        return Singleton<UIMain>.Instance;
    }

    // flag: the menu comes back (start, end of a fight) with its 3D view in the idle pose; else only the form
    public void Show(bool flag)
    {
        Show();
        if (flag)
        {
            SceneMain.I().isShow = true;
            SceneMain.I().PlayIdle();
        }
    }
}
