using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class AttrValue
{
    public static Express Read(string text) { throw new NotImplementedException(); }
    public static double Calc(Express express) { throw new NotImplementedException(); }
    public static double Calc(Express express, AttrParam param) { throw new NotImplementedException(); }
    public static void CalcAttr(AttrValue attr, MonsterObj m) { throw new NotImplementedException(); }
    public void CalcAttr(AttrData attr, AttrParam param) { throw new NotImplementedException(); }
}
