using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenPhalanxCreate : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型创建" : "参数:阵形ID,位置x,y"; }
}

public class TokenPhalanxMove : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型移动" : "参数:路径,速度"; }
}

public class TokenPhalanxRandTarget : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型随机目标" : "参数:速度,[停留时间,默认:0]"; }
}

public class TokenBossEnterPhalanx : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS进入阵型" : "参数:阵型位置"; }
}

public class TokenPhalanxRandom : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型随机排列" : "无参"; }
}

public class TokenPhalanxChangeAI : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型切换AI" : "参数:AI脚本"; }
}

public class TokenPhalanxWaitMonsterIdle : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型等待怪物空闲" : "无参"; }
}

public class TokenBossOutPhalanx : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS离开阵型" : "无参"; }
}

public class TokenBossHPShare : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS血量共享" : "无参"; }
}

public class TokenAlwaySpeed : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型恒定速度" : "参数:速度"; }
}
