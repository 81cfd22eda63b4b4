using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 技能表: needMoney 为从 level 级升一级的幸运星公式, weapon 为每级的武器
/// </summary>
public class TableSkill : SKY.TableRecordTemplate<TableSkill, string>
{
    public Express needMoney;
    public string[] weapon;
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

    public int GetNeedMoney(int level)
    {
        return (int)AttrValue.Calc(needMoney, new AttrParam(null, null, level));
    }

    // 超过的等级用最后一个
    public string GetWeapon(uint index)
    {
        return weapon.Length == 0 ? null : weapon[Math.Min((int)index, weapon.Length - 1)];
    }

    /// <summary>
    /// Leveling one branch shuts the others: the skills beside it in a parent's next list
    /// become mutex.
    /// </summary>
    public void LevelUp()
    {
        for (int i = 0; i < childCount; i++)
        {
            List<TableSkill> brother = GetChild(i).next;
            if (!brother.Contains(this)) continue;
            foreach (TableSkill t in brother)
            {
                if (t != this && t.skillData != null) t.skillData.Mutex();
            }
        }
    }
}
