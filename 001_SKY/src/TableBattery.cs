using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableBattery : SKY.TableRecordTemplate<TableBattery, string>
{
    public static Battery Create(string id, Pedestal pedestal) { throw new NotImplementedException(); }
    public static void NewPlayer() { throw new NotImplementedException(); }
    public Battery Create(Pedestal pedestal, double param) { throw new NotImplementedException(); }
    public TableBattery GetTableMax() { throw new NotImplementedException(); }
    public bool isLeaveUp(UISave.Battery save) { throw new NotImplementedException(); }
    public int level;
    public int levelUpLevel;
    public string levelUpNext;
    public string next;
    public string root;
    public TableBattery rootTable;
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
    public string weapon;
}
