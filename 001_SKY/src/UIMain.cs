using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIMain : UIBase
{
    public static UIMain I() { throw new NotImplementedException(); }
    public void Show(bool flag) { throw new NotImplementedException(); }
}
