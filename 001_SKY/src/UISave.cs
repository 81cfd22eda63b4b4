using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UISave
{
    public static UISave I() { throw new NotImplementedException(); }
    public UISave.PlayerSave player { get; }
    public void OnChange() { throw new NotImplementedException(); }
    public void OnNewPlayer(TableHero table) { throw new NotImplementedException(); }
    public bool hasNewBattery() { throw new NotImplementedException(); }
    public class Battery
    {
        public string name;
        public int level;
        public int piece;
        public bool isSelect;
        public bool isLock() { throw new NotImplementedException(); }
        public bool isMaxLevel() { throw new NotImplementedException(); }
        public bool SetSelect(bool select) { throw new NotImplementedException(); }
        public TableBattery GetTable() { throw new NotImplementedException(); }
    }
    public class Hero
    {
        public string name;
    }
    public class PlayerSave
    {
        public int money;
        public int rmb;
        public int maxWave;
        public UISave.Battery FindBattery(string id, int level) { throw new NotImplementedException(); }
        public void AddBattery(string id, int count) { throw new NotImplementedException(); }
        public List<UISave.Battery> GetSelectBattery() { throw new NotImplementedException(); }
        public UISave.Hero GetSelectHero() { throw new NotImplementedException(); }
    }
}
