using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIMission : UIBase
{
    public static UIMission I() { throw new NotImplementedException(); }
    public void NewPlayer() { throw new NotImplementedException(); }
}
