using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableMonster : SKY.TableRecordTemplate<TableMonster, string>
{
    public static Monster Create(string id, Vector3 pos, bool isEnemy) { throw new NotImplementedException(); }
    public Monster Create(Vector3 pos, bool isEnemy, bool flag) { throw new NotImplementedException(); }
    public double harmSecond;
    public string[] followEffect;
    public AngleObj angleObj;
}
