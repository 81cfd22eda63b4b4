using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class AttrParam
{
    public AttrParam(MonsterObj self, MonsterObj atk, int level = 0) { throw new NotImplementedException(); }
    public MonsterObj self { get; }
    public MonsterObj atk { get; }
    public int level { get; set; }
}
