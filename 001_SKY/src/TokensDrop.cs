using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenDropTaskDie : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "关卡死亡掉落" : "参数:掉落物品,[掉落概率,默认:1]"; }
}

public class TokenDropTaskTime : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "关卡定时掉落" : "参数:掉落物品,间隔时间公式"; }
}

public class TokenDropBoxMonster : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "掉落宝箱怪" : "参数:宝箱怪物,出生地掉落"; }
}

public class TokenDropBoxItem : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "掉落宝箱物品" : "参数:物品掉落,数量"; }
}

public class TokenDropCard : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "掉落卡牌" : "参数:卡牌掉落,[掉落概率,默认:1]"; }
}
