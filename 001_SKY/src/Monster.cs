using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class Monster : MonsterObj
{
    public static bool BOSS死亡中;
    public static bool 友军无敌;
    public static void Clear() { throw new NotImplementedException(); }
    public static void NewPlayer() { throw new NotImplementedException(); }
    public void Init(TableMonster table, bool isEnemy, bool isPhalanx) { throw new NotImplementedException(); }
    protected TableMonster _table;
    public TableMonster table { get; }
    public Phalanx phalanxCreate { get; set; }
    public PhalanxLink teamLink { get; set; }
}
