using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIReadyBattery
{
    public void Init(TableBattery table, UISave.Battery save) { throw new NotImplementedException(); }
    public void Refreah() { throw new NotImplementedException(); }
    public void ShowUnlockAni() { throw new NotImplementedException(); }
}
