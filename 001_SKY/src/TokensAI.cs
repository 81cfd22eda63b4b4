using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// 指令作用的对象: 发送者(GameObject或MonsterObj), 没有时为参数的self
public static class TokenSender
{
    public static MonsterObj Obj(object sender, object e)
    {
        GameObject go = sender as GameObject;
        MonsterObj m = go ? go.GetComponent<MonsterObj>() : sender as MonsterObj;
        AttrParam p = e as AttrParam;
        return m != null || p == null ? m : p.self;
    }

    // 以速度走向target(z不变), 到达时为true
    public static bool MoveTo(Transform t, Vector3 target, float speed)
    {
        Vector3 pos = t.position;
        target.z = pos.z;
        float dis = Vector3.Distance(pos, target), step = speed * Time.deltaTime;
        t.position = dis <= step ? target : pos + (target - pos) * (step / dis);
        return dis <= step;
    }
}

// 表里的一个指令可同时作用于多个对象, 每次执行用一份拷贝
public abstract class TokenTimeObj : SKY.TokenTime
{
    public override TokenBase Exec(object sender, object e = null, ITokenManage manage = null)
    {
        return ((TokenTimeObj)MemberwiseClone()).Run(sender, e, manage);
    }

    TokenBase Run(object sender, object e, ITokenManage manage)
    {
        return base.Exec(sender, e, manage);
    }
}

// 脚本里的行为: 执行时对象切换到它的一份拷贝
public abstract class ActionToken : ActionBase
{
    public override TokenBase Exec(object sender, object e = null, ITokenManage manage = null)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null) return null;
        ActionBase a = (ActionBase)MemberwiseClone();
        m.SwitchAction(a);
        return a;
    }
}

public class ActionFreeCure : ActionToken
{
    protected Express _cure;
    protected float _space;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "自由治疗" : "参数:治疗量公式,间隔时间"; }

    public override bool Parse(ParseParam param)
    {
        _cure = AttrValue.Read(param.ToString(0));
        param.Read(ref _space, 1, 1);
        return true;
    }

    public override void Update()
    {
        if (owner.runTime.time < _timeNext) return;
        _timeNext = owner.runTime.time + _space;
        // 治疗最近的未满血友军, 负的伤害为治疗
        MonsterObj m = Scene.I().FindCureFriend(owner.trans.position);
        if (m != null) m.OnHit(owner, -(float)AttrValue.Calc(_cure));
    }
}

public class ActionFreeAttack : ActionToken
{
    protected TokenBase _fire;
    protected float _space;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "自由攻击" : "参数:子弹,攻击间隔"; }

    public override bool Parse(ParseParam param)
    {
        _fire = TokenGame.I().Parse("发射子弹(" + param.ToString(0) + ")");
        param.Read(ref _space, 1, 1);
        return true;
    }

    public override void Update()
    {
        if (owner.runTime.time < _timeNext) return;
        // 朝最近的敌人开火, 没有敌人时等待
        Monster m = Scene.I().FindNearest(owner.trans.position, -100);
        if (m == null) return;
        _timeNext = owner.runTime.time + _space;
        owner.fireTarget = m;
        owner.Look(m.trans.position);
        _fire.Exec(owner.gameObject, new AttrParam(owner, m));
    }
}

public class ActionBatteryUp : ActionToken
{
    protected int _count;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔升级" : "参数:升级数"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _count, 0, 1);
        return true;
    }

    public override void Update()
    {
        // 随机免费升级几座能升级的炮塔, 然后结束
        List<Pedestal> list = Pedestal.GetPedestal(Pedestal.Style.Battery).FindAll(p => !p.isEmpty && TableRecordTemplate<TableBattery, string>.Get(p.battery.table.levelUpNext) != null);
        ArrayTool.RandomShuffle(list, 0, 0);
        for (int i = 0; i < list.Count && i < _count; i++)
        {
            TableRecordTemplate<TableBattery, string>.Get(list[i].battery.table.levelUpNext).Create(list[i], 0d);
        }
        _isRun = false;
    }
}

public class ActionNoFire : ActionToken
{
    protected float _time;
    float _timeOver;

    public override string GetDetail(bool is_name) { return is_name ? "禁止开火" : "参数:持续时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0);
        return true;
    }

    // 这段时间只停留, 不执行其它(开火)行为
    public override void Start()
    {
        base.Start();
        _timeOver = owner.runTime.time + _time;
    }

    public override void Update()
    {
        if (owner.runTime.time >= _timeOver) _isRun = false;
    }
}

public class TokenAiFlash : TokenTimeObj
{
    protected DropList _pos;
    protected float _space;
    MonsterObj _obj;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "AI闪现" : "参数:出生地掉落,闪现间隔"; }

    public override bool Parse(ParseParam param)
    {
        _pos = DropList.Parse(param.ToString(0), 0, true);
        param.Read(ref _space, 1, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _obj = TokenSender.Obj(sender, e);
        _timeNext = GameTask.runTime.time + _space;
        return _obj != null;
    }

    protected override void Update()
    {
        if (!_obj || _obj.isDied) { PopSelf(); return; }
        if (GameTask.runTime.time < _timeNext) return;
        _timeNext = GameTask.runTime.time + _space;
        Vector3 pos = GameTask.GetCreatePos(_pos.CalcOne());
        pos.z = _obj.trans.position.z;
        _obj.trans.position = pos;
    }
}

public class TokenAiMoveFree : TokenTimeObj
{
    protected float _speed;
    protected Rect _rect = new Rect(-4, 0, 8, 7);
    MonsterObj _obj;
    ActionBase _move;

    public override string GetDetail(bool is_name) { return is_name ? "AI自由移动" : "参数:速度,[范围:x,y,宽,高]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        string[] rect = param.ToArray(1);
        if (rect.Length == 4) _rect = new Rect(StringTool.ToFloat(rect, 0), StringTool.ToFloat(rect, 1), StringTool.ToFloat(rect, 2), StringTool.ToFloat(rect, 3));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _obj = TokenSender.Obj(sender, e);
        _move = null;
        return _obj != null;
    }

    // 走到范围内的随机点后再选下一个
    protected override void Update()
    {
        if (!_obj || _obj.isDied) { PopSelf(); return; }
        if (_move != null && (object)_obj.action == _move) return;
        Vector3 target = new Vector3(Maths.Rand(_rect.x, _rect.x + _rect.width), Maths.Rand(_rect.y, _rect.y + _rect.height), _obj.trans.position.z);
        _move = new ActionMoveTarget(_obj, target, _speed);
        _obj.SwitchAction(_move);
    }
}

public class TokenAiMoveFall : SKY.Token
{
    protected float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "AI下落移动" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        return true;
    }

    // 落向随机一条战道的炮台
    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null) return false;
        m.SwitchAction(new ActionMoveTarget(m, Pedestal.RandWay(), _speed));
        return true;
    }
}

public class TokenAiFollowBoss : TokenTimeObj
{
    protected float _speed;
    protected Vector3 _offset;
    MonsterObj _obj;

    public override string GetDetail(bool is_name) { return is_name ? "AI跟随BOSS" : "参数:跟随速度,偏移x,偏移y"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        param.Read(ref _offset.x, 1);
        param.Read(ref _offset.y, 2);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _obj = TokenSender.Obj(sender, e);
        return _obj != null;
    }

    // BOSS或自己不在时结束
    protected override void Update()
    {
        Monster boss = GameTask.boss;
        if (!_obj || _obj.isDied || !boss || boss.isDied) { PopSelf(); return; }
        TokenSender.MoveTo(_obj.trans, boss.trans.position + _offset, _obj.GetMoveSpeed(_speed));
    }
}

public class TokenAiCure : TokenTimeObj
{
    protected Express _cure;
    protected float _space;
    protected float _range;
    MonsterObj _obj;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "AI治疗" : "参数:治疗量公式,间隔时间,范围"; }

    public override bool Parse(ParseParam param)
    {
        _cure = AttrValue.Read(param.ToString(0));
        param.Read(ref _space, 1, 1);
        param.Read(ref _range, 2, 3);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _obj = TokenSender.Obj(sender, e);
        _timeNext = GameTask.runTime.time + _space;
        return _obj != null;
    }

    // 每隔一段时间治疗范围内的同伴(含自己)
    protected override void Update()
    {
        if (!_obj || _obj.isDied) { PopSelf(); return; }
        if (GameTask.runTime.time < _timeNext) return;
        _timeNext = GameTask.runTime.time + _space;
        float cure = -(float)AttrValue.Calc(_cure);
        Vector3 pos = _obj.trans.position;
        Scene.ForEach(_obj.isEnemy, m =>
        {
            if (m != null && !m.isDied && Maths.Distance2D(pos, m.trans.position) <= _range) m.OnHit(_obj, cure);
        });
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
        Transform dummy = (_dummy == null ? null : UnityTool.Find(m.trans, _dummy)) ?? m.trans;
        Monster gear = TableMonster.Create(_monster, dummy.position, m.isEnemy);
        if (gear == null) return false;
        gear.trans.parent = dummy;
        return true;
    }
}
