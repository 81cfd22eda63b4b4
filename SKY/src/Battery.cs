using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// A turret on a pedestal: it turns to the nearest monster above it and fires its weapon while
/// firing is allowed; hit to death it frees its pedestal.
/// </summary>
public class Battery : MonsterObj
{
    public static int createCount;
    public static int dieCount;
    public static int repairCount;
    public static int sellCount;
    TableBattery _table;
    Pedestal _pedestal;
    WeaponAttrModel _weaponAttr = new WeaponAttrModel();
    Monster _target;
    float _findTime;
    UISlider _hpUI;

    public TableBattery table { get { return _table; } }

    public override WeaponBase weapon { get { return _weaponAttr; } }

    public override Transform GetFirePos()
    {
        return _weaponAttr.GetFirePos();
    }

    // TableBattery.Create: the table's model on the pedestal, growing in there
    public static Battery Create(TableBattery table, Pedestal pedestal)
    {
        if (table == null)
            return null;
        Battery b = UnityTool.LoadPrefab(table.model).AddComponent<Battery>();
        b._table = table;
        b._pedestal = pedestal;
        b._isEnemy = false;
        b.angleObj = AngleObj.model;
        b._attr = new AttrData(26u);
        b._attrState = new AttrData(26u);
        b._trans.parent = pedestal.transform;
        b._trans.localPosition = Vector3.zero;
        createCount++;
        b.RefreshAttr();
        b.FullHp();
        pedestal.OnCreate(b);
        return b;
    }

    // base values from the table and its weapon, then the states; HP is kept
    public void RefreshAttr()
    {
        _attrState.Reset();
        _attrState.set(Attr.HP_MAX, _table.hp);
        _weaponAttr.Load(TableRecordTemplate<TableWeapon, string>.Get(_table.weapon), this, _attrState, _table.level, null);
        _weaponAttr.CalcAttr(_attrState, new AttrParam(this, null, 0));
        StateCalcAttr();
    }

    public void FullHp()
    {
        _attr.set(Attr.HP, _attr.get(Attr.HP_MAX));
        RefreshHpUI();
    }

    // the HP bar under the fight UI's battery HP root, over the pedestal
    public void RefreshHpUI()
    {
        if (!_hpUI)
        {
            _hpUI = UnityTool.LoadPrefab("ui/batteryHp", UIFight.I().batteryHpRoot.transform, Vector3.zero, Vector3.one).GetComponent<UISlider>();
            _hpUI.transform.position = NGUITool.Pos3DTo2D(_pedestal.transform.position);
        }
        _hpUI.value = (float)(_attr.get(Attr.HP) / _attr.get(Attr.HP_MAX));
    }

    // a tap goes to the states (a click token); true when one of them took it
    public bool MouseClick()
    {
        if (_states == null || _isDied)
            return false;
        bool ret = false;
        for (int i = 0; i < _states.Count; i++)
        {
            if (_states[i].MouseClick())
                ret = true;
        }
        return ret;
    }

    public override bool OnHit(MonsterObj obj, float power, MonsterObj hit = null)
    {
        if (_isDied || power == 0)
            return false;
        if (power > 0 && (Monster.友军无敌 || _attr[Attr.SHIELD] > 0))
            return true;
        _attr.set(Attr.HP, _attr.get(Attr.HP) - power, Attr.HP_MAX);
        RefreshHpUI();
        if (_attr.get(Attr.HP) <= 0)
        {
            _isDied = true;
            dieCount++;
            _pedestal.OnBatteryDie(this);
            Clear();
        }
        return true;
    }

    public void Clear()
    {
        if (_hpUI)
            Destroy(_hpUI.gameObject);
        Destroy(gameObject);
    }

    protected override void Update()
    {
        if (_isDied || !Player.I().isWork)
            return;
        base.Update();
        if (!GameTask.allowFire)
            return;
        if (Time.time >= _findTime)
        {
            _findTime = Time.time + 0.5f;
            _target = Scene.I().FindNearest(_trans.position);
        }
        if (_target)
        {
            Look(_target.trans.position, Define.ANGLE_SPEED);
            _weaponAttr.OnUpdate();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _weaponAttr.Clear();
    }
}
