using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIPrice
{
    public UIPrice.Kind kind;
    public int price;
    // 指令参数里价格的说明: 数量和货币种类
    public static string Detail()
    {
        string kinds = "";
        for (Kind k = Kind.Money; k < Kind.Max; ++k) kinds += (int)k + "-" + k + " ";
        return "[数量][货币类型:" + kinds + "默认:0]";
    }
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
