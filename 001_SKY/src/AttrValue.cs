using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class AttrValue
{
    // 空文本为null, 计算为0
    public static Express Read(string text)
    {
        return string.IsNullOrWhiteSpace(text) ? null : new Express(text);
    }

    public static double Calc(Express express)
    {
        return Express.CalcExpress(express);
    }

    // 公式中的level取param的等级
    public static double Calc(Express express, AttrParam param)
    {
        return express == null ? 0 : express.Calc(param == null ? 0 : param.level);
    }

    public static void CalcAttr(AttrValue attr, MonsterObj m) { throw new NotImplementedException(); }
    public void CalcAttr(AttrData attr, AttrParam param) { throw new NotImplementedException(); }
}
