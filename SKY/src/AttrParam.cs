/*
 * Bundles the object acted on, its attacker and a level for formulas; only level can change after
 * construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 状态与指令的参数: 自己, 攻击者, 等级
/// </summary>
public class AttrParam
{
    public AttrParam(MonsterObj self, MonsterObj atk, int level = 0)
    {
        this.self = self;
        this.atk = atk;
        this.level = level;
    }
    public MonsterObj self { get; }
    public MonsterObj atk { get; }
    public int level { get; set; }
}
