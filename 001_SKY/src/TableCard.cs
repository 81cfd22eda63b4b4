using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableCard : SKY.TableRecordTemplate<TableCard, string>
{
    public static void NewPlayer() { throw new NotImplementedException(); }
}
