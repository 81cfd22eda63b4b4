using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class Item : MonsterObj
{
    public string card { get; }
    public TableBattery batteryTable { get; }
    public void MouseClick() { throw new NotImplementedException(); }
}
