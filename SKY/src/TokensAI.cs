/*
 * Defines AI and action tokens for monsters, with shared helpers in TokenSender. Each token reads
 * its arguments in Parse. ActionBase subclasses then run through Start and per-frame Update on
 * owner until _isRun is cleared. ActionSpace subclasses do their work in Do, once per interval.
 * TokenSender.Obj picks the object a token acts on, and MoveTo steps a transform toward a point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// 指令作用的对象: 发送者(GameObject或MonsterObj), 否则参数的self或参数本身(子弹击中的目标)
public static class TokenSender
{
    public static MonsterObj Obj(object sender, object e)
    {
        GameObject go = sender as GameObject;
        // A GameObject sender is checked for a MonsterObj component. Any other sender is tried as
        // a MonsterObj directly.
        MonsterObj m = go ? go.GetComponent<MonsterObj>() : sender as MonsterObj;
        if (m != null) return m;
        AttrParam p = e as AttrParam;
        // Falls back to e: the self of an AttrParam, otherwise e itself if it is a MonsterObj,
        // otherwise null.
        return p != null ? p.self : e as MonsterObj;
    }

    // 以速度走向target(z不变), 到达时为true
    public static bool MoveTo(Transform t, Vector3 target, float speed)
    {
        Vector3 pos = t.position;
        // The target's z is copied from the current position, so distance and step are measured in
        // the x-y plane only.
        target.z = pos.z;
        float dis = Vector3.Distance(pos, target), step = speed * Time.deltaTime;
        // Snaps to the target when one frame's step covers the rest, so it never overshoots. For
        // example, dis 0.3 with speed 5 and deltaTime 0.1 gives step 0.5, which lands on the
        // target. When dis is 0, this branch also avoids a division by zero.
        t.position = dis <= step ? target : pos + (target - pos) * (step / dis);
        return dis <= step;
    }
}

// 每隔一段时间做一次的行为; AI脚本的一步做一次就结束
public abstract class ActionSpace : ActionBase
{
    /// <summary>
    /// Interval in seconds, 1 until a subclass's Parse sets it.
    /// </summary>
    protected float _space = 1;
    float _timeNext;

    public override void Start()
    {
        base.Start();
        // The first Do waits one full interval after Start instead of running at once.
        _timeNext = owner.runTime.time + _space;
    }

    public override void Update()
    {
        if (owner.runTime.time < _timeNext) return;
        // The next due time is counted from now, not from the previous due time, so a late frame
        // shifts later ticks instead of running several to catch up.
        _timeNext = owner.runTime.time + _space;
        Do();
    }

    protected abstract void Do();
}

public class ActionFreeCure : ActionSpace
{
    protected Express _cure;

    public override string GetDetail(bool is_name) { return is_name ? "自由治疗" : "参数:治疗量公式,间隔时间"; }

    public override bool Parse(ParseParam param)
    {
        _cure = AttrValue.Read(param.ToString(0));
        // The interval is argument 1, read with 1 as the fallback value.
        param.Read(ref _space, 1, 1);
        return true;
    }

    // 治疗最近的未满血友军, 负的伤害为治疗
    protected override void Do()
    {
        MonsterObj m = Scene.I().FindCureFriend(owner.trans.position);
        // The formula is evaluated on each tick; for example, 50 becomes OnHit(owner, -50).
        // Nothing happens when FindCureFriend returns null.
        if (m != null) m.OnHit(owner, -(float)AttrValue.Calc(_cure));
    }
}

public class ActionFreeAttack : ActionSpace
{
    protected string _bullet;

    public override string GetDetail(bool is_name) { return is_name ? "自由攻击" : "参数:子弹,攻击间隔"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _bullet, 0);
        param.Read(ref _space, 1, 1);
        return true;
    }

    // 向最近的敌人发射子弹(速度10), 伤害为自己的攻击力
    protected override void Do()
    {
        Monster m = Scene.I().FindNearest(owner.trans.position, -100);
        if (m == null) return;
        // fireTarget is set before the bullet is created.
        owner.fireTarget = m;
        // The direction passed is the raw offset from owner to target.
        Bullet.Create(_bullet, owner, owner.trans.position, m.trans.position - owner.trans.position, 10, owner.power);
    }
}

public class ActionBatteryUp : ActionBase
{
    protected int _count;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔升级" : "参数:升级数"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _count, 0, 1);
        return true;
    }

    // 随机免费升级几座能升级的炮塔; 之后一直停着, AI脚本不再重复
    public override void Start()
    {
        base.Start();
        // Only occupied battery pedestals whose row has an existing levelUpNext row are
        // candidates.
        List<Pedestal> list = Pedestal.GetPedestal(Pedestal.Style.Battery).FindAll(p => !p.isEmpty && TableRecordTemplate<TableBattery, string>.Get(p.battery.table.levelUpNext) != null);
        // The shuffle makes the choice random when there are more candidates than _count. For
        // example, with 5 candidates and _count 2, two random pedestals are upgraded.
        ArrayTool.RandomShuffle(list, 0, 0);
        for (int i = 0; i < list.Count && i < _count; i++)
        {
            // The upgrade is done by creating the next-level row on the same pedestal.
            TableRecordTemplate<TableBattery, string>.Get(list[i].battery.table.levelUpNext).Create(list[i], 0d);
        }
    }
}

public class ActionNoFire : ActionBase
{
    protected float _time;
    float _timeOver;

    public ActionNoFire() { }
    /// <summary>
    /// Lets code build the action with a duration directly, without Parse.
    /// </summary>
    public ActionNoFire(float time) { _time = time; }

    public override string GetDetail(bool is_name) { return is_name ? "禁止开火" : "参数:持续时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0);
        return true;
    }

    // 这段时间原地不动, 不做其它(开火)行为
    public override void Start()
    {
        base.Start();
        // The end time is fixed at Start; for example, time 12 with _time 3 ends at 15.
        _timeOver = owner.runTime.time + _time;
    }

    public override void Update()
    {
        if (owner.runTime.time >= _timeOver) _isRun = false;
    }
}

public class TokenAiFlash : ActionSpace
{
    protected DropList _pos;

    public override string GetDetail(bool is_name) { return is_name ? "AI闪现" : "参数:出生地掉落,闪现间隔"; }

    public override bool Parse(ParseParam param)
    {
        // The drop list is parsed once, and a new result is drawn on every Do.
        _pos = DropList.Parse(param.ToString(0), 0, true);
        param.Read(ref _space, 1, 1);
        return true;
    }

    // 等一个间隔后闪到出生地
    protected override void Do()
    {
        Vector3 pos = GameTask.GetCreatePos(_pos.CalcOne());
        // Keeps the current z, so only x and y jump.
        pos.z = owner.trans.position.z;
        owner.trans.position = pos;
        // Clearing _isRun right after the first Do makes the flash happen once per run.
        _isRun = false;
    }
}

public class TokenAiMoveFree : ActionBase
{
    protected float _speed;
    /// <summary>
    /// The default area is x from -4 to 4 and y from 0 to 7. It is kept unless argument 1 has
    /// exactly four parts.
    /// </summary>
    protected Rect _rect = new Rect(-4, 0, 8, 7);
    protected Vector3 _target;

    public override string GetDetail(bool is_name) { return is_name ? "AI自由移动" : "参数:速度,[范围:x,y,宽,高]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        string[] rect = param.ToArray(1);
        if (rect.Length == 4) _rect = new Rect(StringTool.ToFloat(rect, 0), StringTool.ToFloat(rect, 1), StringTool.ToFloat(rect, 2), StringTool.ToFloat(rect, 3));
        return true;
    }

    // 走到范围内的一个随机点
    public override void Start()
    {
        base.Start();
        // The point lies within x..x+width and y..y+height. MoveTo later swaps its z for the
        // owner's.
        _target = new Vector3(Maths.Rand(_rect.x, _rect.x + _rect.width), Maths.Rand(_rect.y, _rect.y + _rect.height));
    }

    public override void Update()
    {
        // The parsed speed goes through owner.GetMoveSpeed before each step, and the action ends
        // on arrival.
        if (TokenSender.MoveTo(owner.trans, _target, owner.GetMoveSpeed(_speed))) _isRun = false;
    }
}

public class TokenAiMoveFall : TokenAiMoveFree
{
    public override string GetDetail(bool is_name) { return is_name ? "AI下落移动" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        return true;
    }

    // 落向随机一条战道的炮台
    public override void Start()
    {
        // Skips TokenAiMoveFree.Start, so no random point in the area is picked and the lane
        // target is used instead.
        _isRun = true;
        _target = Pedestal.RandWay();
    }
}

public class TokenAiFollowBoss : ActionBase
{
    protected float _speed;
    protected Vector3 _offset;

    public override string GetDetail(bool is_name) { return is_name ? "AI跟随BOSS" : "参数:跟随速度,偏移x,偏移y"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        param.Read(ref _offset.x, 1);
        param.Read(ref _offset.y, 2);
        return true;
    }

    // 跟着BOSS, BOSS不在时结束
    public override void Update()
    {
        Monster boss = GameTask.boss;
        // Unity's bool check on the boss also counts a destroyed boss as absent.
        if (!boss || boss.isDied) { _isRun = false; return; }
        // The offset is added to the boss's current position each frame, so the follower keeps
        // trailing a moving boss.
        TokenSender.MoveTo(owner.trans, boss.trans.position + _offset, owner.GetMoveSpeed(_speed));
    }
}

public class TokenAiCure : ActionSpace
{
    protected Express _cure;
    protected float _range;

    public override string GetDetail(bool is_name) { return is_name ? "AI治疗" : "参数:治疗量公式,间隔时间,范围"; }

    public override bool Parse(ParseParam param)
    {
        _cure = AttrValue.Read(param.ToString(0));
        param.Read(ref _space, 1, 1);
        // The range is argument 2, with 3 as the fallback value.
        param.Read(ref _range, 2, 3);
        return true;
    }

    // 等一个间隔后治疗范围内的同伴(含自己)
    protected override void Do()
    {
        float cure = -(float)AttrValue.Calc(_cure);
        Vector3 pos = owner.trans.position;
        // Checks monsters on the owner's side with a 2D distance. For example, range 3 reaches a
        // friend 2.5 away but not one 3.5 away.
        Scene.ForEach(owner.isEnemy, m =>
        {
            if (m != null && !m.isDied && Maths.Distance2D(pos, m.trans.position) <= _range) m.OnHit(owner, cure);
        });
        _isRun = false;
    }
}

public class TokenAiAddGear : SKY.Token
{
    protected string _monster;
    protected string _dummy;

    public override string GetDetail(bool is_name) { return is_name ? "AI加装备" : "参数:装备怪物,挂点名称"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _monster, 0);
        param.Read(ref _dummy, 1);
        return true;
    }

    // 装备怪物挂在挂点上随之移动, 没有挂点时挂在自己身上
    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null) return false;
        // When no mount name is given, or the lookup yields null, the owner's own transform is
        // used.
        Transform dummy = (_dummy == null ? null : UnityTool.Find(m.trans, _dummy)) ?? m.trans;
        Monster gear = TableMonster.Create(_monster, dummy.position, m.isEnemy);
        if (gear == null) return false;
        // Parenting after creation makes the gear move with the mount point.
        gear.trans.parent = dummy;
        // False is returned when there is no target object or no such monster row.
        return true;
    }
}
