using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenBulletSplit : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹分裂" : "参数:子弹ID,数量,角度"; }
}

public class TokenBulletBomb : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹爆炸" : "参数:范围,伤害比例"; }
}

public class TokenBulletBombRect : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹矩形爆炸" : "参数:宽,高,伤害比例"; }
}

public class TokenBulletAddState : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹加状态" : "参数:状态ID"; }
}

public class TokenBulletAreaState : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹范围状态" : "参数:状态ID,范围"; }
}

public class TokenBulletScale : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹缩放" : "参数:比例,时间"; }
}

public class TokenBulletDelayHarm : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹延迟伤害" : "参数:延迟时间,伤害比例"; }
}

public class TokenBulletOverFlyHome : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹飞回" : "参数:速度"; }
}

public class TokenBulletAtkModelShow : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹攻击模型显示" : "参数:模型名称,时间"; }
}

public class TokenLaserScale : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "激光缩放" : "参数:长度,时间"; }
}

public class TokenBatterHide : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔隐藏" : "参数:隐藏时间"; }
}

public class TokenBulletLightning : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹闪电链" : "参数:跳跃次数,范围,伤害比例"; }
}
