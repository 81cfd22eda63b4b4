using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIFightAward : UIBase
{
    public static UIFightAward I() { throw new NotImplementedException(); }
    public void NewPlayer() { throw new NotImplementedException(); }
}
