/*
 * Load stores the table, owner, attribute data and level, and forgets the cached fire point.
 * OnUpdate fires at most one bullet per call, once the owner's run time reaches _nextFire. Load
 * leaves _nextFire as it is; Clear resets it and stops firing until the next Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 主角的武器: 表给的属性 (公式的 level 为武器等级), 每 fireTime 秒向瞄准方向开一枪,
/// 一枪的伤害为每秒伤害 (HARM_SENOND) 乘开火间隔. 枪口为模型里的 fire, 没有时为主角自身
/// </summary>
public class WeaponAttrModel : WeaponBase
{
    TableWeapon _table;
    MonsterObj _owner;
    AttrData _attr;
    int _level;
    Transform _firePos;
    float _nextFire;

    public float rotationRate { get { return _table == null ? 1 : _table.rotationRate; } }

    public void Load(TableWeapon table, MonsterObj owner, AttrData attr, int level, List<SkillData> skillLevel)
    {
        _table = table;
        _owner = owner;
        _attr = attr;
        _level = level;
        Reload();
    }

    public void CalcAttr(AttrData attr, AttrParam param)
    {
        param.level = _level;
        if (_table.attr != null) _table.attr.CalcAttr(attr, param);
    }

    public Transform GetFirePos()
    {
        if (!_firePos) _firePos = UnityTool.Find(_owner.trans, "fire") ?? _owner.trans;
        return _firePos;
    }

    // 暂停时或禁止射击时不开火
    public void OnUpdate()
    {
        if (_table == null || GameTask.isPause || !GameTask.allowFire || _owner.runTime.time < _nextFire) return;
        // The next shot is timed from this call, not from the previous due time, so a late call
        // pushes back every later shot.
        _nextFire = _owner.runTime.time + _table.fireTime;
        // For example, with HARM_SENOND 50 and fireTime 0.2, each bullet carries 10 damage, so
        // damage per second stays 50 whatever the interval.
        Bullet.Create(_table.bullet, _owner, GetFirePos().position, _owner.aimDir, _table.bulletSpeed, _attr[Attr.HARM_SENOND] * _table.fireTime, _table.tokenHit);
    }

    // 换了模型: 重新找枪口
    public void Reload()
    {
        _firePos = null;
    }

    public void Clear()
    {
        _table = null;
        _firePos = null;
        _nextFire = 0;
    }
}
