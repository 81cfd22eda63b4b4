using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TablePhalanx : SKY.TableRecordTemplate<TablePhalanx, string>
{
    public static Phalanx Create(string id, Vector3 pos) { throw new NotImplementedException(); }
    public TokenBase aniToken;
    public TokenBase dieToken;
    public float speedFollow;
}
