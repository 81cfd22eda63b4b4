using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class Battery : MonsterObj
{
    public static int createCount;
    public static int dieCount;
    public static int repairCount;
    public static int sellCount;
    public TableBattery table { get; }
    public void Clear() { throw new NotImplementedException(); }
    public void FullHp() { throw new NotImplementedException(); }
    public bool MouseClick() { throw new NotImplementedException(); }
    public void RefreshAttr() { throw new NotImplementedException(); }
    public void RefreshHpUI() { throw new NotImplementedException(); }
}
