using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableItem : SKY.TableRecordTemplate<TableItem, string>
{
    public void CreateFly(Vector3 pos, Transform parent) { ItemFly.Create(this, pos, parent); }
    public string model;
    public TokenBase token;
    public string card;
    public TableBattery battery;
}
