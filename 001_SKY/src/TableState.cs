using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableState : SKY.TableRecordTemplate<TableState, string>
{
    public int type;
    public bool isHelpful;
    public bool checkAttacker;
    public AttrValue attr;
    public string beginEffect;
    public string overEffect;
    public string[] followEffect;
    public string[] followSound;
    public string[] spaceEffect;
    public string soundBegin;
    public string soundOver;
    public bool spaceIsBegin;
    public bool spaceIsTimeEqual;
    public Express spaceHarm;
    public TokenBase tokenBegin;
    public TokenBase tokenOver;
    public TokenBase tokenClick;
    public TokenBase spaceToken;
    public float GetTime(AttrParam param) { throw new NotImplementedException(); }
    public float GetSpaceTime(AttrParam param) { throw new NotImplementedException(); }
    public float GetSpaceCount(AttrParam param) { throw new NotImplementedException(); }
}
