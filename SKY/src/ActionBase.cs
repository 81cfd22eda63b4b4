/*
 * Actions that drive a MonsterObj: the base keeps the owner and the run flag, which Start sets and
 * Clear resets. The timed subclasses turn the owner's run time since _last into a distance (speed
 * times elapsed seconds) and move by it each Update. Start and OnActive reset _last, so time spent
 * inactive never becomes a jump. MoveTowards is shared by the joystick, target and formation moves
 * so that none of them overshoots its point.
 */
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

    // from toward to by at most step
    protected static Vector3 MoveTowards(Vector3 from, Vector3 to, float step)
    {
        Vector3 d = to - from;
        float len = d.magnitude;
        // Returns the target itself once it is within step, which also skips dividing by a zero
        // length; e.g. from (0,0,0) to (3,4,0) with step 2 gives len 5 and (1.2,1.6,0).
        return len <= step ? to : from + d * (step / len);
    }
}

/// <summary>
/// 按对象的运行时间走的动作: _last 为上次更新的时间, 开始和重新活动时从现在算起 (不活动的时间不算移动)
/// </summary>
public class ActionTimed : ActionBase
{
    protected float _last;

    public override void Start()
    {
        base.Start();
        OnActive(true);
    }

    public override void OnActive(bool isActive)
    {
        // isActive is ignored: both turning on and turning off restart the clock from now.
        _last = owner.runTime.time;
    }
}

/// <summary>
/// 跟着按住的触点移动(飞船): 按住时以移动速度向触点的场景位置靠近, x不出屏幕
/// </summary>
public class ActionMoveJoystick : ActionTimed
{
    public override void Update()
    {
        float now = owner.runTime.time;
        // The clock advances even with no touch, so released time is not saved up into one long
        // step.
        float step = owner.GetMoveSpeed(0) * (now - _last);
        _last = now;
        if (UICamera.isOverUI || !Input.GetMouseButton(0))
            return;
        Vector3 target = Scene.fightCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 pos = owner.trans.position;
        target.x = Mathf.Clamp(target.x, -Define.maxX, Define.maxX);
        // z stays at the owner's, keeping the ship in its own X-Y plane.
        target.z = pos.z;
        owner.trans.position = MoveTowards(pos, target, step);
    }
}

/// <summary>
/// 以速度(不大于0时用移动速度)走到目标点, 到了就结束
/// </summary>
public class ActionMoveTarget : ActionTimed
{
    Vector3 _target;
    float _speed;
    public ActionMoveTarget(MonsterObj owner, Vector3 target, float speed)
    {
        this.owner = owner;
        _target = target;
        _speed = speed;
    }


    public override void Update()
    {
        float now = owner.runTime.time;
        Vector3 pos = MoveTowards(owner.trans.position, _target, owner.GetMoveSpeed(_speed) * (now - _last));
        _last = now;
        owner.trans.position = pos;
        // Exact equality is reached because MoveTowards returns _target itself on the last step.
        if ((pos - _target).magnitude == 0) _isRun = false;
    }
}

/// <summary>
/// 沿方向以速度(不大于0时用移动速度)移动; time 大于0时走这么久结束, 否则一直走
/// </summary>
public class ActionMove : ActionTimed
{
    Vector3 _dir;
    float _speed;
    float _time;
    float _timeOver;
    public ActionMove(Vector3 dir, float speed, float time)
    {
        _dir = dir / dir.magnitude;
        _speed = speed;
        _time = time;
    }

    public override void Start()
    {
        base.Start();
        // _last was just set by base.Start through OnActive; a time of 0 or less gives
        // float.MaxValue, so the move never ends.
        _timeOver = _time > 0 ? _last + _time : float.MaxValue;
    }

    public override void Update()
    {
        // Clamping to _timeOver makes the last step stop at the duration: _last 9.9, _timeOver 10,
        // time 10.3 moves only 0.1 s worth and ends.
        float now = System.Math.Min(owner.runTime.time, _timeOver);
        owner.trans.position += _dir * (owner.GetMoveSpeed(_speed) * (now - _last));
        _last = now;
        if (now >= _timeOver) _isRun = false;
    }
}

/// <summary>
/// 跟着阵形的点走(阵形的跟随速度, 不大于0时直接在点上); 点没了就结束(没有AI时顺着战道往下走), 结束时离开阵形
/// </summary>
public class ActionFollowPhalanx : ActionTimed
{
    PhalanxLink _follow;

    public ActionFollowPhalanx(PhalanxLink follow)
    {
        _follow = follow;
    }


    public override void Update()
    {
        if (!_follow)
        {
            // 阵形没了: 和没有阵形的怪物一样, 按AI或顺着战道走
            if (owner.ai == null) owner.SwitchAction(new ActionMove(Vector3.down, 0, 0), true);
            else _isRun = false;
            return;
        }
        float now = owner.runTime.time;
        float speed = _follow.phalanx.speedFollow;
        Vector3 target = _follow.trans.position;
        // A follow speed of 0 or less puts the owner straight on the point.
        owner.trans.position = speed > 0 ? MoveTowards(owner.trans.position, target, speed * (now - _last)) : target;
        _last = now;
    }

    public override void Clear()
    {
        base.Clear();
        // Unlinks only if the point still holds this owner, so a point already given to another
        // monster keeps it.
        if (_follow && _follow.monster == owner) _follow.LinkMonster(null);
    }
}
