using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIReady : UIBase
{
    public static UIReady I() { throw new NotImplementedException(); }
    public void OnBatterySort() { throw new NotImplementedException(); }
    public void OnSkillReturn(bool flag) { throw new NotImplementedException(); }
}
