/*
 * Wraps one cloned entry of the ready screen's list. The constructor finds the icon, the five star
 * objects and the select and lock marks once. Init then binds a battery table and its save record,
 * and Refreah redraws the entry from them. The tap handler reads _table and _save when it runs, so
 * it always reflects the latest Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using SKY;

/// <summary>
/// One battery of the ready screen's list: icon, stars, equipped and lock marks. A tap opens the
/// battery's detail; an unowned battery is offered for diamonds.
/// </summary>
public class UIReadyBattery
{
    TableBattery _table;
    UISave.Battery _save;
    GameObject _ui;
    UITexture _icon;
    GameObject[] _star = new GameObject[5];
    GameObject _select;
    GameObject _lock;

    public UIReadyBattery(GameObject ui)
    {
        _ui = ui;
        _icon = _ui.FindChild<UITexture>("icon");
        for (int i = 0; i < 5; i++)
        {
            _star[i] = UnityTool.Find(_ui.transform, "star" + (i + 1).ToString()).gameObject;
        }
        _select = UnityTool.Find(_ui.transform, "select").gameObject;
        _lock = UnityTool.Find(_ui.transform, "lock").gameObject;
        UIEventListener.Get(_ui).onClick = delegate(GameObject b)
        {
            // The last argument is true only when there is no save record at all; a record at
            // level -1 still passes false.
            UIReadyBatteryDetail.I().Show(_table, _save, this, _save == null);
        };
    }

    public TableBattery table { get { return _table; } }
    public UISave.Battery save { get { return _save; } }
    public GameObject ui { get { return _ui; } }

    public void Init(TableBattery table, UISave.Battery save)
    {
        _table = table;
        _save = save;
        Refreah();
    }

    public void Refreah()
    {
        bool isLock = _save == null || _save.level < 0;
        // A locked entry draws the table given to Init, while an owned one draws the table its
        // level reached. The object keeps the Init table's id as its name either way.
        TableBattery t = isLock ? _table : _save.GetTable();
        _ui.name = _table.id;
        _icon.mainTexture = Resources.Load<Texture>(t.iconBig);
        NGUITool.SetShowGrey(_icon, isLock);
        // level 0 is one star
        int star = isLock ? 0 : _save.level + 1;
        for (int i = 0; i < 5; i++)
        {
            _star[i].SetActive(i < star);
        }
        _select.SetActive(_save != null && _save.isSelect);
        _lock.SetActive(isLock);
    }

    public void ShowUnlockAni()
    {
        // The entry starts at 1.5 times its size and eases back to normal over 0.3 s with an
        // overshoot.
        _ui.transform.localScale = Vector3.one * 1.5f;
        HOTween.To(_ui.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }
}
