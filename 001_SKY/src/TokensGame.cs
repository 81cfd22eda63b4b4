using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenRangeState : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "范围加状态" : "参数:状态ID,范围"; }
}

public class TokenBomb : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "炸弹" : "参数:伤害公式,[范围,默认:全屏]"; }
}

public class TokenBlackHole : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "黑洞" : "参数:持续时间,吸力,伤害公式"; }
}

public class TokenAllState : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "全体加状态" : "参数:状态ID"; }
}

public class TokenAllHP : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "全体加血" : "参数:血量公式"; }
}

public class TokenBatteryStar : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔加星" : "参数:星数"; }
}

public class TokenCreateTeamRandTarget : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建随机目标队列" : "参数:怪物掉落,数量,速度"; }
}

public class TokenCreateBowTeam : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建弓形队列" : "参数:怪物掉落,数量,间隔时间"; }
}

public class TokenCreateTeamScript : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建脚本队列" : "参数:队列ID,脚本"; }
}

public class TokenCreateMonster : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建单个怪物" : "参数:怪物ID,出生地掉落"; }
}

public class TokenCreatePhalanxRandTarget : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建随机目标阵形" : "参数:阵形掉落,速度"; }
}

public class TokenBossAction : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS动作" : "参数:动作"; }
}

public class TokenBossExec : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS执行" : "参数:指令"; }
}

public class TokenBossTimeScript : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS定时脚本" : "参数:间隔时间,脚本"; }
}

public class TokenUseCard : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "使用卡牌" : "参数:卡牌ID"; }
}

public class TokenBossActionScript : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS动作脚本" : "参数:脚本"; }
}

public class TokenBossFallMonster : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS落怪" : "参数:怪物掉落,数量"; }
}

public class TokenDelMonster : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "删除怪物" : "无参"; }
}

public class TokenDelPhalanx : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "删除阵形" : "无参"; }
}

public class TokenDropFunc : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "掉落函数" : "参数:掉落公式"; }
}

public class TokenAiSleep : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "AI休眠" : "参数:休眠时间"; }
}
