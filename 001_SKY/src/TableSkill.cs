using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableSkill : SKY.TableRecordTemplate<TableSkill, string>
{
    public UISkill.Skill skillData;
    public AttrValue attr;
    public string name;
    public string detail;
    public string type;
    public string icon;
    public string 名称图标;
    public string 底板名称;
    public int levelMax;
    public int weaponLevel;
    public bool isCanLevelUp;
    public List<TableSkill> next;
    public int GetNeedMoney(int level) { throw new NotImplementedException(); }
    public string GetWeapon(uint index) { throw new NotImplementedException(); }
    public void LevelUp() { throw new NotImplementedException(); }
}
