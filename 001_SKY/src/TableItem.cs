using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableItem : SKY.TableRecordTemplate<TableItem, string>
{
    public void CreateFly(Vector3 pos, Transform parent) { throw new NotImplementedException(); }
}
