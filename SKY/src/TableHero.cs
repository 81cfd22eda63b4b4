/*
 * Hero table rows: starting and maximum hp, move speed, scale, angle and the skill id list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 英雄表: skill 为 技能树,默认技能
/// </summary>
public class TableHero : SKY.TableRecordTemplate<TableHero, string>
{
    public int hp;
    public int hpMax;
    public float speed;
    public float scale;
    public float angle;
    public string[] skill;
}
