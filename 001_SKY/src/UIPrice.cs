using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIPrice
{
    public UIPrice.Kind kind;
    public int price;
    // 价格参数的说明: 数量和货币类型(Kind 的序号)
    public static string Detail()
    {
        return "[数量:表达式][货币类型:0-金币 1-钻石 2-星星 3-炮台 默认:0]";
    }
    public static UIPrice Parse(string text) { string[] p = (text + ",0").Split(','); return new UIPrice { price = (int)AttrValue.Calc(AttrValue.Read(p[0])), kind = (Kind)StringTool.ToInt(p[1]) }; } // 表的价格字段, 格式同 Detail
    public bool isEnough() { throw new NotImplementedException(); }
    public bool Buy(Vector3 pos, UIBase ui) { throw new NotImplementedException(); }
    public bool Sell(Vector3 pos, UIBase ui, float rate = 1) { throw new NotImplementedException(); }
    public bool Repair(Vector3 pos, UIBase ui, float rate) { throw new NotImplementedException(); }
    public void SetUI(Transform root, float rate = 1) { throw new NotImplementedException(); }
    public Transform FindUITarget(UIBase ui) { throw new NotImplementedException(); }
    public enum Kind
    {
        Money = 0,
        RMB = 1,
        Star = 2,
        Battery = 3,
        Max = 4,
    }
}
