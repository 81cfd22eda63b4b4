using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ActionMovePath : ActionBase
{
}

public class ActionMovePathFlash : ActionBase
{
}

public class ActionMovePoint : ActionBase
{
}

public class ActionMoveRandTarget : ActionBase
{
}

public class ActionMoveRandWay : ActionBase
{
}

public class ActionMoveLevel : ActionBase
{
}

public class ActionMoveRandWayShuffle : ActionBase
{
}

public class ActionPose : ActionBase
{
}

public class ActionTeamScript : ActionBase
{
}

public class ActionTeam : ActionBase
{
}

public class ActionCreateMonster : ActionBase
{
}

public class ActionDizzy : ActionBase
{
}

public class ActionPoseReady : ActionBase
{
}

public class ActionFireCountDown : ActionBase
{
}

public class ActionPoseWaitTeam : ActionBase
{
}

public class ActionPoseWaitMonster : ActionBase
{
}

public class ActionFire : ActionBase
{
}

public class ActionCallMonster : ActionBase
{
}

public class ActionFireWay : ActionBase
{
}

public class ActionMoveRebound : ActionBase
{
}

public class ActionFollowPlayer : ActionBase
{
}

public class ActionMoveJoystick : ActionBase
{
}

public class ActionMoveTarget : ActionBase
{
    public ActionMoveTarget(MonsterObj owner, Vector3 target, float speed) { throw new NotImplementedException(); }
}

public class ActionMove : ActionBase
{
    public ActionMove(Vector3 dir, float speed, float time) { throw new NotImplementedException(); }
}

public class ActionFollowPhalanx : ActionBase
{
    public ActionFollowPhalanx(PhalanxLink follow) { throw new NotImplementedException(); }
}
