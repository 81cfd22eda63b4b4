using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 武器表: bullet 为子弹模型, fireTime 为开火间隔(秒), attr 为武器给的属性
/// </summary>
public class TableWeapon : SKY.TableRecordTemplate<TableWeapon, string>
{
    public string playerModel;
    public string bullet;
    public float bulletSpeed;
    public float fireTime;
    public float rotationRate;
    public AttrValue attr;
    public TokenBase tokenHit;
}
