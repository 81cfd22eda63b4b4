/*
 * At the end of a game, shows the wave reached next to the best wave, raising the saved best first
 * so that both labels agree; the OK button hides the form and returns to the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// The end of a game: the wave reached (kept as the best), then back to the main menu.
public class UIReport : UIBase
{
    public UIReport()
    {
        _form = NGuiForm.FindForm("Report");
        _form.isShow = false;
        UIEventListener.Get(_form.Find("btnOk").gameObject).onClick = delegate(GameObject b)
        {
            Hide();
            Player.I().ShowMain();
        };
    }

    public static UIReport I()
    {
        return Singleton<UIReport>.Instance;
    }

    public override void Show()
    {
        int wave = GameTask.I().waveNum;
        // An equal or lower wave leaves the save untouched, so OnChange runs only on a new best.
        if (wave > UISave.I().player.maxWave)
        {
            UISave.I().player.maxWave = wave;
            UISave.I().OnChange();
        }
        _form.Find("wave").GetComponent<UILabel>().text = wave.ToString();
        _form.Find("maxWave").GetComponent<UILabel>().text = UISave.I().player.maxWave.ToString();
        base.Show();
    }
}
