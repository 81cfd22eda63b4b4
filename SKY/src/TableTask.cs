/*
 * Holds level table rows keyed by uint, plus the loop setting, which is read from config once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 关卡表
/// </summary>
public class TableTask : SKY.TableRecordTemplate<TableTask, uint>
{
    // 打完关卡 x 后回到关卡 y
    static Vector3 _loop = StringTool.ToVector3(Config.I().Read("关卡", "循环关卡"));
    /// <summary>
    /// Static initializers run in text order, so _loop must stay declared above this field or it
    /// would still be zero here. Only x and y of the parsed vector are kept; for example, "30,10,0"
    /// gives (30,10).
    /// </summary>
    public static Vector2 LOOP_TASK_ID = new Vector2(_loop.x, _loop.y);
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
