/*
 * Defines movement, pose, fire and summon actions that AI scripts run on their owner, many of them
 * built on ActionMoveTo. Each class reads its arguments in Parse. Start sets the target or timers,
 * and Update runs each frame and clears _isRun when the action is done. Some actions do all their
 * work in Start, and a few never clear _isRun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 移动的动作: 速度为0时用对象的移动速度
/// </summary>
public class ActionMoveTo : ActionBase
{
    protected float _speed;
    protected Vector3 _target;

    /// <summary>
    /// All timers in these actions use owner.runTime, the owner's own clock.
    /// </summary>
    protected float time { get { return owner.runTime.time; } }

    // 向目标走一步, 到达时返回true
    protected bool MoveTo(Vector3 target)
    {
        return TokenSender.MoveTo(owner.trans, target, owner.GetMoveSpeed(_speed));
    }

    public override void Update()
    {
        // Arrival clears _isRun and ends the action.
        if (MoveTo(_target)) _isRun = false;
    }
}

public class ActionMovePath : ActionMoveTo
{
    protected string _path;
    protected Vector3[] _points;
    PathMove3D _move;
    float _length;

    public override string GetDetail(bool is_name) { return is_name ? "沿路径移动" : "参数:路径,速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _path, 0);
        param.Read(ref _speed, 1);
        return true;
    }

    // 路径是Scene/path下同名物体的HOPath
    public override void Start()
    {
        base.Start();
        // The path object is found by name under Scene.pathRoot on each Start. Its points are kept
        // for ActionMovePathFlash too.
        _points = UnityTool.Find(Scene.pathRoot, _path).GetComponent<Holoville.HOTween.Path.HOPath>().GetPoints();
        _move = new PathMove3D();
        foreach (Vector3 p in _points) _move.Add(p);
        // Ready is called after all points are added and before any Lerp.
        _move.Ready();
        // This is the distance travelled along the path, reset so each run starts at the first
        // point.
        _length = 0;
    }

    public override void Update()
    {
        // Distance grows by speed × deltaTime. For example, speed 2 at 0.5 s per frame adds 1
        // unit, and the action ends once the distance reaches _move.total.
        _length += owner.GetMoveSpeed(_speed) * Time.deltaTime;
        Vector3 pos = _move.Lerp(_length);
        // Keeps the owner's z, so the path only drives x and y.
        pos.z = owner.trans.position.z;
        owner.trans.position = pos;
        if (_length >= _move.total) _isRun = false;
    }
}

public class ActionMovePathFlash : ActionMovePath
{
    float _space;
    int _index;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "沿路径闪现" : "参数:路径,闪现间隔"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _path, 0);
        // Argument 1 here is the flash interval. base.Start still builds the path, but only its
        // point list is used.
        param.Read(ref _space, 1, 1);
        return true;
    }

    public override void Start()
    {
        base.Start();
        _index = 0;
        // The first jump happens on the first Update.
        _timeNext = time;
    }

    // 每隔一段时间跳到下一个点, 跳完结束
    public override void Update()
    {
        if (time < _timeNext) return;
        // The end comes one interval after the last jump. For example, 3 points with interval 1
        // jump at t, t+1 and t+2 and end at t+3.
        if (_index >= _points.Length) {
            _isRun = false;
            return;
        }
        Vector3 pos = _points[_index++];
        pos.z = owner.trans.position.z;
        owner.trans.position = pos;
        _timeNext = time + _space;
    }
}

public class ActionMovePoint : ActionMoveTo
{
    public override string GetDetail(bool is_name) { return is_name ? "移动到点" : "参数:x,y,速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _target.x, 0);
        param.Read(ref _target.y, 1);
        param.Read(ref _speed, 2);
        return true;
    }
}

public class ActionMoveRandTarget : ActionMoveTo
{
    float _stay;
    float _timeOver;

    public override string GetDetail(bool is_name) { return is_name ? "随机目标移动" : "参数:速度,[停留时间,默认:0]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        param.Read(ref _stay, 1);
        return true;
    }

    // 目标是主角或一个炮塔
    public override void Start()
    {
        base.Start();
        // Pedestal.Find picks the target, and its position is fixed at Start even if that object
        // moves later.
        _target = Pedestal.Find().trans.position;
        // MaxValue marks that the owner has not arrived yet, and arrival replaces it with the real
        // end time.
        _timeOver = float.MaxValue;
    }

    // 到达后停留
    public override void Update()
    {
        // MoveTo is no longer called after arrival, so the owner stays put during the stay. For
        // example, arriving at 10 with _stay 2 ends at 12.
        if (_timeOver == float.MaxValue && MoveTo(_target)) _timeOver = time + _stay;
        if (time >= _timeOver) _isRun = false;
    }
}

public class ActionMoveRandWay : ActionMoveTo
{
    public override string GetDetail(bool is_name) { return is_name ? "随机战道移动" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        return true;
    }

    // 走向随机一个战道的炮座
    public override void Start()
    {
        base.Start();
        _target = Pedestal.RandWay();
    }
}

public class ActionMoveLevel : ActionMoveTo
{
    float _left;
    float _right;

    public override string GetDetail(bool is_name) { return is_name ? "水平移动" : "参数:速度,[左边界,右边界]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        param.Read(ref _left, 1);
        param.Read(ref _right, 2);
        return true;
    }

    // 没给边界时为场景的宽
    public override void Start()
    {
        base.Start();
        // Missing bounds read as 0 and 0, which meets left >= right, so ±Define.maxX is used. Any
        // pair with left not below right is replaced the same way.
        if (_left >= _right) {
            _left = -Define.maxX;
            _right = Define.maxX;
        }
        // Heads for the right bound first.
        _target = new Vector3(_right, 0);
    }

    // 在两边界间来回, 不结束
    public override void Update()
    {
        // The target's y follows the owner each frame, so the movement is horizontal only.
        _target.y = owner.trans.position.y;
        // On arrival the target's x switches to the other bound.
        if (MoveTo(_target)) _target.x = _target.x == _right ? _left : _right;
    }
}

public class ActionMoveRandWayShuffle : ActionMoveRandWay
{
    public override string GetDetail(bool is_name) { return is_name ? "洗牌战道移动" : "参数:速度"; }

    public override void Start()
    {
        // Skips ActionMoveRandWay.Start, so RandWayShuffle replaces the random lane pick.
        _isRun = true;
        _target = Pedestal.RandWayShuffle();
    }
}

public class ActionPose : ActionBase
{
    protected string _pose;
    protected float _time;
    protected float _timeOver;

    public override string GetDetail(bool is_name) { return is_name ? "播放动作" : "参数:动作名称,[时间,默认:动作时长]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _pose, 0);
        param.Read(ref _time, 1);
        return true;
    }

    public override void Start()
    {
        base.Start();
        // With _time 0 the pose's own length applies, and the end then comes from OnPoseEvent.
        owner.PlayPose(_pose, false, _time);
        // MaxValue means no time limit, so only a pose event can end it.
        _timeOver = _time > 0 ? owner.runTime.time + _time : float.MaxValue;
    }

    public override void Update()
    {
        if (owner.runTime.time >= _timeOver) _isRun = false;
    }

    // 没给时间时, 动作播完结束
    public override void OnPoseEvent(ModelBase.Key key)
    {
        // Any pose event, whatever its key, ends an untimed pose. Timed poses ignore events.
        if (_time <= 0) _isRun = false;
    }
}

public class ActionTeamScript : ActionBase
{
    TokenBase _script;

    public override string GetDetail(bool is_name) { return is_name ? "队列脚本" : "参数:脚本"; }

    public override bool Parse(ParseParam param)
    {
        // The script is parsed once. It is null when the text is not registered, and Start then
        // does nothing.
        _script = TokenGame.I().Parse(param.ToString(0));
        return true;
    }

    // 对象执行脚本后结束
    public override void Start()
    {
        // The script runs with the owner's GameObject as sender and an AttrParam whose self is the
        // owner.
        if (_script != null) _script.Exec(owner.gameObject, new AttrParam(owner, null));
    }
}

public class ActionTeam : ActionMoveTo
{
    public override string GetDetail(bool is_name) { return is_name ? "队列移动" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        return true;
    }

    // 跟着队列里自己的位置走, 队列没了结束
    public override void Update()
    {
        // The owner must be a Monster for this cast, and the link position is read again each
        // frame.
        PhalanxLink link = ((Monster)owner).teamLink;
        // A missing or destroyed link counts as false and ends the action.
        if (link) MoveTo(link.trans.position);
        else _isRun = false;
    }
}

public class ActionCreateMonster : ActionBase
{
    DropList _monster;
    Express _count;

    public override string GetDetail(bool is_name) { return is_name ? "动作创建怪物" : "参数:怪物掉落,数量"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        return true;
    }

    public override void Start()
    {
        // The count formula is evaluated on each Start and cut to int; for example, 2.7 gives 2.
        TokenTaskSplitMonster.Create(_monster, (int)AttrValue.Calc(_count), owner.trans.position);
    }
}

public class ActionDizzy : ActionPose
{
    public override string GetDetail(bool is_name) { return is_name ? "眩晕" : "参数:眩晕时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0);
        return true;
    }

    // 原地不动到时间结束
    public override void Start()
    {
        // Skips ActionPose.Start, so no pose is played, and ActionPose.Update ends it at
        // _timeOver.
        _isRun = true;
        _timeOver = owner.runTime.time + _time;
    }
}

public class ActionPoseReady : ActionPose
{
    public override string GetDetail(bool is_name) { return is_name ? "准备动作" : "参数:动作名称,准备时间"; }

    // 循环播放到准备时间结束
    public override void Start()
    {
        _isRun = true;
        // The pose loops, and the empty OnPoseEvent below stops pose events from ending it early.
        owner.PlayPose(_pose, true);
        _timeOver = owner.runTime.time + _time;
    }

    /// <summary>
    /// Left empty so that only _timeOver ends this action.
    /// </summary>
    public override void OnPoseEvent(ModelBase.Key key) { }
}

public class ActionFireCountDown : ActionFire
{
    float _countDown;

    public override string GetDetail(bool is_name) { return is_name ? "倒计时开火" : "参数:倒计时,子弹"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _countDown, 0);
        param.Read(ref _bullet, 1);
        // Fires a single shot.
        _count = 1;
        return true;
    }

    // 倒计时完开一次火
    public override void Start()
    {
        base.Start();
        // Overwrites the 0 set by ActionFire.Start to delay the shot. For example, countdown 2 at
        // time 5 fires at 7.
        _timeNext = owner.runTime.time + _countDown;
    }
}

public class ActionPoseWaitTeam : ActionBase
{
    protected string _pose;

    public override string GetDetail(bool is_name) { return is_name ? "动作等待队列" : "参数:动作名称"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _pose, 0);
        return true;
    }

    public override void Start()
    {
        base.Start();
        owner.PlayPose(_pose, true);
    }

    // 场上的队列都没了结束
    public override void Update()
    {
        // The pose keeps looping until no formation is left under the team root.
        if (Scene.teamRoot.childCount == 0) _isRun = false;
    }
}

public class ActionPoseWaitMonster : ActionPoseWaitTeam
{
    public override string GetDetail(bool is_name) { return is_name ? "动作等待怪物" : "参数:动作名称"; }

    // 场上只剩自己时结束
    public override void Update()
    {
        // The owner counts itself only when it sits under the monster root. For example, a lone
        // enemy gives 1 <= 1 and ends, while a friend waits for 0.
        if (Scene.monsterRoot.childCount <= (owner.trans.parent == Scene.monsterRoot ? 1 : 0)) _isRun = false;
    }
}

public class ActionFire : ActionBase
{
    protected string _bullet;
    protected int _count;
    protected float _timeNext;
    int _num;

    public override string GetDetail(bool is_name) { return is_name ? "开火" : "参数:子弹,[次数,默认:1]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _bullet, 0);
        param.Read(ref _count, 1, 1);
        return true;
    }

    public override void Start()
    {
        base.Start();
        _num = 0;
        // A zero due time makes the first shot fire on the first Update.
        _timeNext = 0;
    }

    // 隔子弹武器的开火间隔开一次, 开完结束
    public override void Update()
    {
        if (owner.runTime.time < _timeNext) return;
        TokenBullet.Fire(owner, _bullet, TokenBullet.Aim(owner));
        // The bullet id is also a weapon row id, and that row's fireTime spaces the shots. For
        // example, fireTime 0.5 with count 3 fires at t, t+0.5 and t+1.
        _timeNext = owner.runTime.time + TableRecordTemplate<TableWeapon, string>.Get(_bullet).fireTime;
        // Counts shots, not frames.
        if (++_num >= _count) _isRun = false;
    }
}

public class ActionCallMonster : ActionBase
{
    DropList _monster;
    Express _count;
    DropList _pos;

    public override string GetDetail(bool is_name) { return is_name ? "召唤怪物" : "参数:怪物掉落,数量,出生地掉落"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        _pos = DropList.Parse(param.ToString(2), 0, true);
        return true;
    }

    // 在出生地召唤后结束
    public override void Start()
    {
        int count = (int)AttrValue.Calc(_count);
        // Each monster draws its own kind and birth place. For example, a count formula giving 3.9
        // spawns 3.
        for (int i = 0; i < count; i++) TableMonster.Create(_monster.CalcOne(), GameTask.GetCreatePos(_pos.CalcOne()), true);
        // The sound plays once after the loop, even when the count is 0.
        Sound.I().PlaySound(Define.SOUND_招唤, null);
    }
}

public class ActionFireWay : ActionBase
{
    string _bullet;
    int _count;

    public override string GetDetail(bool is_name) { return is_name ? "战道开火" : "参数:子弹,战道数"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _bullet, 0);
        param.Read(ref _count, 1, 1);
        return true;
    }

    // 向随机几个战道的炮座各开一枪后结束
    public override void Start()
    {
        // Each shot draws its lane separately, so the same lane can come up more than once.
        for (int i = 0; i < _count; i++) TokenBullet.Fire(owner, _bullet, Pedestal.RandWay() - owner.trans.position);
    }
}

public class ActionMoveRebound : ActionBase
{
    float _speed;
    float _angle;
    Vector3 _dir;

    public override string GetDetail(bool is_name) { return is_name ? "反弹移动" : "参数:速度,[角度,默认:随机]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        // NaN as the fallback marks a missing angle, which Start replaces with a random one.
        param.Read(ref _angle, 1, float.NaN);
        return true;
    }

    public override void Start()
    {
        base.Start();
        // Degrees are turned into radians; for example, 90 gives the direction (0,1).
        float a = Maths.AngleToRadian(float.IsNaN(_angle) ? Maths.Rand(0f, 360f) : _angle);
        _dir = new Vector3(Mathf.Cos(a), Mathf.Sin(a));
    }

    // 碰到场景边界反弹, 不结束
    public override void Update()
    {
        Vector3 pos = owner.trans.position + _dir * (owner.GetMoveSpeed(_speed) * Time.deltaTime);
        // The sign is set by which side was crossed, not just flipped. A position beyond the edge
        // for several frames therefore keeps heading back in.
        if (Mathf.Abs(pos.x) > Define.maxX) _dir.x = pos.x > 0 ? -Mathf.Abs(_dir.x) : Mathf.Abs(_dir.x);
        if (Mathf.Abs(pos.y) > Define.maxY) _dir.y = pos.y > 0 ? -Mathf.Abs(_dir.y) : Mathf.Abs(_dir.y);
        // The position is applied even past the edge, and the corrected direction acts from the
        // next frame.
        owner.trans.position = pos;
    }
}

public class ActionFollowPlayer : ActionMoveTo
{
    float _offsetY;

    public override string GetDetail(bool is_name) { return is_name ? "跟随主角" : "参数:速度,偏移y"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        param.Read(ref _offsetY, 1);
        return true;
    }

    // 不结束
    public override void Update()
    {
        // The target is recomputed each frame from Player.playerPos plus the y offset, and the
        // arrival result from MoveTo is ignored.
        MoveTo(Player.playerPos + new Vector3(0, _offsetY));
    }
}
