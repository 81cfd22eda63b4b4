using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 对象的行为: Start后运行, 停止后由对象Finished并Clear
/// </summary>
public class ActionBase : SKY.Token
{
    public MonsterObj owner { get; set; }
    public virtual void Start() { _isRun = true; }
    public virtual void Update() { }
    public virtual void Finished() { }
    public virtual void Clear() { _isRun = false; }
    public virtual void OnActive(bool isActive) { }
    public virtual void OnCollider() { }
    public virtual void OnPoseEvent(ModelBase.Key key) { }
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
