/*
 * Pairs a skill table row with a learned level, and the constructor stores both values as given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 学会的技能和它的等级
/// </summary>
public class SkillData
{
    public TableSkill table;
    public int level;

    public SkillData(TableSkill table, int level)
    {
        this.table = table;
        this.level = level;
    }
}
