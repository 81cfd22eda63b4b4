/*
 * Base of a monster's AI: it gets an owner, Start begins it, and OnComplete receives each finished
 * action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 对象的AI: 设定时Start, 对象的行为结束后由AI决定下一个
/// </summary>
public abstract class AiBase
{
    public MonsterObj owner { get; set; }
    public abstract void Start();
    public abstract void OnComplete(ActionBase action);
}
