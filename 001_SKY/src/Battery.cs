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

    // called by TableBattery.Create on the battery's model, which sits on the pedestal
    public void Init(TableBattery table, Pedestal pedestal)
    {
        _table = table;
        _pedestal = pedestal;
        _isEnemy = false;
        _attr = new AttrData(26u);
        _attrState = new AttrData(26u);
        _trans.parent = pedestal.transform;
        _trans.localPosition = Vector3.zero;
        createCount++;
        RefreshAttr();
        FullHp();
        pedestal.OnCreate(this);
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
            Vector3 angle = Maths.SpriteEulerAngles(_trans.position, _target.trans.position, -90);
            angle.z = Mathf.MoveTowardsAngle(_trans.eulerAngles.z, angle.z, Define.ANGLE_SPEED * Time.deltaTime);
            _trans.eulerAngles = angle;
            _weaponAttr.OnUpdate();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _weaponAttr.Clear();
    }
}
