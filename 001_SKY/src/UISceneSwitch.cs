using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UISceneSwitch : UIBase
{
    public static UISceneSwitch I() { throw new NotImplementedException(); }
    public void Show(Action onSwitch, Func<bool> isReady) { throw new NotImplementedException(); }
}
