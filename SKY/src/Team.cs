/*
 * Releases one group of monsters over time. Init loads a team row and a monster drop list. After
 * that, each OnUpdate releases at most one monster once the spacing time has passed, until the
 * count reaches zero. Reset clears the row and the count but keeps the lane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 队列: 一队怪物隔着时间从战道顶上出来, 顺着战道往下走.
/// 单战道的队用自己的战道, RunWay.Max 的队每队随机一条
/// </summary>
public struct Team
{
    /// <summary>
    /// _way is the configured lane and may be RunWay.Max. _runWay is the lane actually used by the
    /// current team.
    /// </summary>
    RunWay _way;
    RunWay _runWay;
    TableTeam _table;
    DropList _monster;
    int _count;
    float _timeNext;

    public Team(RunWay way)
    {
        _way = _runWay = way;
        _table = null;
        _monster = null;
        _count = 0;
        _timeNext = 0;
    }

    // all of the team is out
    public bool isComplete { get { return _count <= 0; } }

    public void Reset()
    {
        _table = null;
        _count = 0;
    }

    public void Init(TableTeam table, DropList monster)
    {
        _table = table;
        _monster = monster;
        _count = table.count;
        // Starting from the current time lets the first monster appear on the next OnUpdate.
        _timeNext = GameTask.runTime.time;
        // The lane is chosen once per Init, so every monster of one team walks the same lane.
        _runWay = _way == RunWay.Max ? (RunWay)Maths.Rand(0, (int)RunWay.Max) : _way;
    }

    public void OnUpdate()
    {
        if (isComplete || GameTask.runTime.time < _timeNext)
            return;
        _timeNext = GameTask.runTime.time + _table.space;
        _count--;
        // the monster walks down its lane by itself
        TableMonster.Create(_monster.CalcOne(), Define.posMonsterBirth(_runWay), true);
    }
}
