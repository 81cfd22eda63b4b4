using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableHero : SKY.TableRecordTemplate<TableHero, string>
{
    public int hp;
    public int hpMax;
    public float speed;
    public float scale;
    public float angle;
    public string[] skill;
}
