using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIReport : UIBase
{
    public static UIReport I() { throw new NotImplementedException(); }
}
