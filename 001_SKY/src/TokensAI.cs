using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ActionFreeCure : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "自由治疗" : "参数:治疗量公式,间隔时间"; }
}

public class ActionFreeAttack : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "自由攻击" : "参数:子弹,攻击间隔"; }
}

public class ActionBatteryUp : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔升级" : "参数:升级数"; }
}

public class ActionNoFire : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "禁止开火" : "参数:持续时间"; }
}

public class TokenAiFlash : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI闪现" : "参数:出生地掉落,闪现间隔"; }
}

public class TokenAiMoveFree : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI自由移动" : "参数:速度,[范围:x,y,宽,高]"; }
}

public class TokenAiMoveFall : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI下落移动" : "参数:速度"; }
}

public class TokenAiFollowBoss : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI跟随BOSS" : "参数:跟随速度,偏移x,偏移y"; }
}

public class TokenAiCure : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI治疗" : "参数:治疗量公式,间隔时间,范围"; }
}

public class TokenAiAddGear : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI加装备" : "参数:装备怪物,挂点名称"; }
}
