using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 道具表: model 为模型, token 为拾取时的指令; card 为它给的卡牌, battery 为它给碎片的炮台
/// </summary>
public class TableItem : SKY.TableRecordTemplate<TableItem, string>
{
    public void CreateFly(Vector3 pos, Transform parent) { ItemFly.Create(this, pos, parent); }
    public string model;
    public TokenBase token;
    public string card;
    public TableBattery battery;
}
