using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIFightWave : UIBase
{
    public static UIFightWave I() { throw new NotImplementedException(); }
    public UIFightWave.WaveItem waveItem { get; }
    public bool starIsHarm { get; set; }
    public void NewPlayer() { throw new NotImplementedException(); }
    public void Clear() { throw new NotImplementedException(); }
    public class WaveItem
    {
        public int money;
        public int rmb;
        public void AddBattery(string id, int count) { throw new NotImplementedException(); }
    }
}
