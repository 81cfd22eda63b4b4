using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenAniRotate : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "旋转动画" : "参数:旋转速度x,y,z"; }
}

public class TokenAniRotateTarget : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "旋转朝向目标" : "参数:旋转速度"; }
}

public class TokenCamerQuake : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "镜头震动" : "参数:强度,时间"; }
}

public class TokenTaskSplitMonster : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "分裂怪物" : "参数:怪物掉落,数量"; }
}

public class TokenDrop : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "对象掉落" : "参数:掉落物品"; }
}

public class TokenPlayAnimation : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "播放动画" : "参数:动画名称,[是否循环,默认:否]"; }
}

public class TokenWeaponAttack : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "武器攻击" : "参数:武器ID"; }
}

public class TokenAbsorbGold : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "吸金币" : "参数:范围,时间"; }
}

public class TokenExpelState : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "驱散状态" : "参数:状态类型"; }
}

public class TokenCamerNear : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "镜头拉近" : "参数:镜头大小,时间"; }
}

public class TokenStateCheck : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "状态检查" : "参数:状态ID,[有状态时执行脚本]"; }
}

public class TokenSetAi : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "设定AI" : "参数:AI脚本"; }
}

public class TokenChangeModel : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "更换模型" : "参数:模型名称"; }
}

public class TokenFlashPos : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "闪现位置" : "参数:出生地掉落"; }
}

public class TokenColliderDie : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "碰撞死亡" : "无参"; }
}

public class TokenBullet : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "发射子弹" : "参数:子弹ID,[角度,默认:0]"; }
}

public class TokenAddHp : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "对象加血" : "参数:血量公式"; }
}

public class TokenShowBossHp : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "显示BOSS血条" : "无参"; }
}

public class TokenBatteryNoFire : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔禁止开火" : "参数:持续时间"; }
}

public class TokenBatteryNoHarm : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔无伤害" : "参数:持续时间"; }
}

public class TokenExecScrip : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "执行脚本" : "参数:脚本"; }
}

public class TokenBatteryEffect : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔特效" : "参数:特效ID"; }
}

public class TokenFireLoop : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "循环开火" : "参数:开火间隔,开火次数"; }
}
