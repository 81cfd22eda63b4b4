/*
 * Holds state table rows: formula fields plus the effects, sounds and tokens for the start, end
 * and each tick of a state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 状态表: type 为 Define.STATE_TYPE 的位; time (持续, 0 为一直), spaceTime (间隔), spaceCount (次数, 0 不限) 为公式
/// </summary>
public class TableState : SKY.TableRecordTemplate<TableState, string>
{
    public Express time;
    public Express spaceTime;
    public Express spaceCount;
    public int type;
    public bool isHelpful;
    public bool checkAttacker;
    public AttrValue attr;
    public string beginEffect;
    public string overEffect;
    public string[] followEffect;
    public string[] followSound;
    public string[] spaceEffect;
    public string soundBegin;
    public string soundOver;
    public bool spaceIsBegin;
    public bool spaceIsTimeEqual;
    public Express spaceHarm;
    public TokenBase tokenBegin;
    public TokenBase tokenOver;
    public TokenBase tokenClick;
    public TokenBase spaceToken;
    /// <summary>
    /// Each getter evaluates its formula with AttrValue.Calc against the caller's AttrParam and
    /// narrows the double result to float. The result can therefore differ for each caster or
    /// target.
    /// </summary>
    public float GetTime(AttrParam param) { return (float)AttrValue.Calc(time, param); }
    public float GetSpaceTime(AttrParam param) { return (float)AttrValue.Calc(spaceTime, param); }
    /// <summary>
    /// The count comes back as float like the others, so a count of 0 (unlimited) is returned as
    /// 0f.
    /// </summary>
    public float GetSpaceCount(AttrParam param) { return (float)AttrValue.Calc(spaceCount, param); }
}
