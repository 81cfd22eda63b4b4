using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 队列表: 一队 count 个怪, 间隔 space 秒
/// </summary>
public class TableTeam : SKY.TableRecordTemplate<TableTeam, string>
{
    public int count;
    public float space;
}
