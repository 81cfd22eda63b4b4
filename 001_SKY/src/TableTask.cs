using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TableTask : SKY.TableRecordTemplate<TableTask, uint>
{
    public static Vector2 LOOP_TASK_ID;
    public string title;
    public string boss;
    public string[] music;
    public bool isFly;
    public string gameTypeParam;
    public bool addWaveNum;
    public bool isWaveReport;
    public bool isCheckMonsterDie;
    public float timeTotal;
    public double 血量系数;
    public double BOSS血量系数;
    public string[] states;
    public TokenBase tokenTitle;
    public TokenBase tokenStart;
    public TokenBase[] tokenCreate;
    public TokenBase[] tokenOrder;
    public TokenBase[] tokenDropDie;
    public TokenBase[] tokenDropTime;
}
