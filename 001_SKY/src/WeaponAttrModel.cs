using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class WeaponAttrModel : WeaponBase
{
    public float rotationRate { get; }
    public void Load(TableWeapon table, MonsterObj owner, AttrData attr, int level, List<SkillData> skillLevel) { throw new NotImplementedException(); }
    public void CalcAttr(AttrData attr, AttrParam param) { throw new NotImplementedException(); }
    public Transform GetFirePos() { throw new NotImplementedException(); }
    public void OnUpdate() { throw new NotImplementedException(); }
    public void Reload() { throw new NotImplementedException(); }
    public void Clear() { throw new NotImplementedException(); }
}
