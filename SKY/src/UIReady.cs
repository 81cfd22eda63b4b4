using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// The ready screen before a fight: the battery list (one line per root record), the hero's skill
/// tree and the start. The main scene plays its shop pose while it shows.
/// </summary>
public class UIReady : UIBase
{
    UIGrid _grid;
    List<UIReadyBattery> _battery = new List<UIReadyBattery>();

    public UIReady()
    {
        _form = NGuiForm.FindForm("Ready");
        _form.isShow = false;
        _grid = _form.Find("grdBattery").GetComponent<UIGrid>();
        GameObject prefab = _form.Find("BatteryPrefab").gameObject;
        prefab.SetActive(false);
        for (int i = 0; i < TableBattery.childCount; i++)
        {
            TableBattery t = TableBattery.GetChild(i);
            if (t.id != t.root)
                continue;
            UIReadyBattery b = new UIReadyBattery(prefab.ClonePrefab(_grid.transform));
            b.ui.SetActive(true);
            b.Init(t, null);
            _battery.Add(b);
        }

        UIEventListener.Get(_form.Find("btnHero").gameObject).onClick = delegate(GameObject b)
        {
            _form.isShow = false;
            SceneMain.I().PlayPose(SceneMain.Pose.Hero, true);
            UISkill.I().Show(UISkill.Style.Hero);
        };
        UIEventListener.Get(_form.Find("btnStart").gameObject).onClick = delegate(GameObject b)
        {
            Hide();
            SceneMain.I().isShow = false;
            Player.I().NewPlayer(UIMain.startTask);
        };
        UIEventListener.Get(_form.Find("btnReturn").gameObject).onClick = delegate(GameObject b)
        {
            Hide();
            SceneMain.I().PlayPose(SceneMain.Pose.Shop, false);
        };
    }

    public static UIReady I()
    {
        return Singleton<UIReady>.Instance;
    }

    public override void Show()
    {
        UISkill.I().OnChangeSkill(TableHero.Get(UISave.I().player.GetSelectHero().name));
        for (int i = 0; i < _battery.Count; i++)
        {
            _battery[i].Init(_battery[i].table, UISave.I().player.FindBattery(_battery[i].table.id, -1));
        }
        OnBatterySort();
        SceneMain.I().PlayPose(SceneMain.Pose.Shop, true);
        _form.isShow = true;
    }

    public override void Hide()
    {
        _form.isShow = false;
    }

    // equipped first, then owned, then locked, each in table order; the main scene shows the
    // equipped ones on its slots
    public void OnBatterySort()
    {
        List<UIReadyBattery> list = new List<UIReadyBattery>(_battery);
        list.Sort(delegate(UIReadyBattery a, UIReadyBattery b)
        {
            int r = SortKey(a).CompareTo(SortKey(b));
            return r != 0 ? r : _battery.IndexOf(a).CompareTo(_battery.IndexOf(b));
        });
        for (int i = 0; i < list.Count; i++)
        {
            list[i].ui.transform.localPosition = NGUITool.CalcUIGridIndex(_grid, i, list.Count);
        }
        SceneMain.I().OnBatteryRefresh();
    }

    static int SortKey(UIReadyBattery b)
    {
        if (b.save == null || b.save.level < 0)
            return 2;
        return b.save.isSelect ? 0 : 1;
    }

    // the hero's skill tree was closed: back to this screen
    public void OnSkillReturn(bool flag)
    {
        if (flag)
            Show();
    }
}
