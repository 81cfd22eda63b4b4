using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableTeam : SKY.TableRecordTemplate<TableTeam, string>
{
    public int count;
    public float space;
}
