using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 卡牌表: token 为使用卡牌时的指令
/// </summary>
public class TableCard : SKY.TableRecordTemplate<TableCard, string>
{
    public TokenBase token;
    // 卡牌表没有每局的数据
    public static void NewPlayer()
    {
    }
}
