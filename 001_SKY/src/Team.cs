using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public struct Team
{
    public Team(RunWay way) { throw new NotImplementedException(); }
    public bool isComplete { get; }
    public void Reset() { throw new NotImplementedException(); }
    public void Init(TableTeam table, DropList monster) { throw new NotImplementedException(); }
    public void OnUpdate() { throw new NotImplementedException(); }
}
