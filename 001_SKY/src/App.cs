using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class App
{
    public static bool isPause;
    public static App I() { throw new NotImplementedException(); }
    public bool isFirstGame { get; }
    public GameObject 卡牌背景变暗 { get; }
}
