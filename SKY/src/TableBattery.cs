/*
 * Holds battery table rows, one row per level, with helpers that build a battery on a pedestal and
 * walk the level chain. Both Create overloads pass the row and the pedestal to Battery.Create.
 * GetTableMax follows the next links. isLeaveUp compares a save's piece count with the row's
 * pieceNum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 炮台表, 一行一级: next 为准备界面里升的下一级, levelUpNext 为战斗中升的下一级, createMaxInfo 为
/// 战斗中直接升到的最高级, root 为第一级;
/// 价格为 "数量,货币类型" (UIPrice.Detail); model 为模型, weapon 为它的武器
/// </summary>
public class TableBattery : SKY.TableRecordTemplate<TableBattery, string>
{
    public static Battery Create(string id, Pedestal pedestal) { return Battery.Create(Get(id), pedestal); }
    // 每局的建造菜单: 存档里上阵的炮台
    public static void NewPlayer()
    {
        UIBattery.I().OnChangeBattery();
    }
    public Battery Create(Pedestal pedestal, double param) { return Battery.Create(this, pedestal); }

    // next 的最后一级
    public TableBattery GetTableMax()
    {
        TableBattery t = this;
        while (!string.IsNullOrEmpty(t.next)) t = Get(t.next);
        return t;
    }

    // 碎片够升级 (解锁, 或未到顶级)
    public bool isLeaveUp(UISave.Battery save)
    {
        // Both parts must hold: there are enough pieces, and the battery is either still locked or
        // below max level. For example, piece 10 with pieceNum 10 on an unlocked battery below max
        // gives true.
        return save.piece >= pieceNum && (save.isLock() || !save.isMaxLevel());
    }

    public string model;
    public string weapon;
    public int level;
    public int levelUpLevel;
    public string levelUpNext;
    public string next;
    public string root;
    /// <summary>
    /// This is looked up again on each access and is not cached.
    /// </summary>
    public TableBattery rootTable { get { return Get(root); } }
    public bool isAttrCheckSame;
    public TableBattery createMaxInfo;
    public UIPrice createPrice;
    public UIPrice createMaxPrice;
    public UIPrice sellPrice;
    public UIPrice repairPrice;
    public UIPrice piecePrice;
    public int pieceNum;
    public int quality;
    public int hp;
    public int 伤害;
    public int 攻击速度;
    public string iconBig;
    public string nameIcon;
    public string detail;
    public string 品质框;
    public string 品质名称;
    public string 类型名称;
    public string 状态图标;
    public string 状态名称;
    public string 状态描述;
    public string 攻击状态图标;
    public string 攻击状态描述;
}
