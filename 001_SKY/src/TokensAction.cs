using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ActionMovePath : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "沿路径移动" : "参数:路径,速度"; }
}

public class ActionMovePathFlash : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "沿路径闪现" : "参数:路径,闪现间隔"; }
}

public class ActionMovePoint : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "移动到点" : "参数:x,y,速度"; }
}

public class ActionMoveRandTarget : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "随机目标移动" : "参数:速度,[停留时间,默认:0]"; }
}

public class ActionMoveRandWay : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "随机战道移动" : "参数:速度"; }
}

public class ActionMoveLevel : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "水平移动" : "参数:速度,[左边界,右边界]"; }
}

public class ActionMoveRandWayShuffle : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "洗牌战道移动" : "参数:速度"; }
}

public class ActionPose : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "播放动作" : "参数:动作名称,[时间,默认:动作时长]"; }
}

public class ActionTeamScript : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "队列脚本" : "参数:脚本"; }
}

public class ActionTeam : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "队列移动" : "参数:速度"; }
}

public class ActionCreateMonster : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "动作创建怪物" : "参数:怪物掉落,数量"; }
}

public class ActionDizzy : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "眩晕" : "参数:眩晕时间"; }
}

public class ActionPoseReady : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "准备动作" : "参数:动作名称,准备时间"; }
}

public class ActionFireCountDown : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "倒计时开火" : "参数:倒计时,子弹"; }
}

public class ActionPoseWaitTeam : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "动作等待队列" : "参数:动作名称"; }
}

public class ActionPoseWaitMonster : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "动作等待怪物" : "参数:动作名称"; }
}

public class ActionFire : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "开火" : "参数:子弹,[次数,默认:1]"; }
}

public class ActionCallMonster : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "召唤怪物" : "参数:怪物掉落,数量,出生地掉落"; }
}

public class ActionFireWay : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "战道开火" : "参数:子弹,战道数"; }
}

public class ActionMoveRebound : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "反弹移动" : "参数:速度,[角度,默认:随机]"; }
}

public class ActionFollowPlayer : ActionBase
{
    public override string GetDetail(bool is_name) { return is_name ? "跟随主角" : "参数:速度,偏移y"; }
}
