/*
 * Drives formations: each token's sender is a formation GameObject whose Phalanx component is
 * looked up by Find. TokenPhalanxBase copies itself on every Exec, so timed tokens such as move,
 * random target, create, idle wait and HP share keep their node and progress per formation while
 * the table token stays untouched. Other tokens act at once on the formation's PhalanxLink points,
 * placing the boss on a point, shuffling points or swapping AI scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// 阵型指令的发送者是阵型的物体
public class TokenPhalanxBase : SKY.TokenTime
{
    protected Phalanx _node;

    // 表里的指令是同种阵型共用的: 每个阵型执行时用一份拷贝
    public override TokenBase Exec(object sender, object e = null, ITokenManage manage = null)
    {
        // MemberwiseClone makes a shallow copy; the per-run fields set in Ready and Update then
        // belong to the copy.
        return ((TokenPhalanxBase)MemberwiseClone()).Run(sender, e, manage);
    }

    TokenBase Run(object sender, object e, ITokenManage manage)
    {
        // C# cannot call base.Exec on another instance, so the copy runs it through this private
        // method.
        return base.Exec(sender, e, manage);
    }

    public static Phalanx Find(object sender)
    {
        GameObject t = sender as GameObject;
        return t ? t.GetComponent<Phalanx>() : null;
    }
}

public class TokenPhalanxCreate : TokenPhalanxBase
{
    protected DropList _monster;
    protected string _team;

    public override string GetDetail(bool is_name) { return is_name ? "阵型创建" : "参数:怪物掉落,[阵型位置,默认:全部]"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        param.Read(ref _team, 1, "");
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _node = Find(sender);
        return _node != null;
    }

    // 阵型建好后(下一帧)在阵型位置的每个空点创建一个跟随的怪物
    protected override void Update()
    {
        // One monster is drawn separately from the drop list for each returned point, and the
        // token ends after this single frame whether or not the formation still exists.
        if (_node) _node.GetTeam(_team, true).ForEach(p => p.CreateMonster(_monster.CalcOne()));
        PopSelf();
    }
}

public class TokenPhalanxMove : TokenPhalanxBase
{
    protected string _path;
    protected float _speed;
    int _index;
    Vector3[] _points;

    public override string GetDetail(bool is_name) { return is_name ? "阵型移动" : "参数:路径,速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _path, 0);
        param.Read(ref _speed, 1, 1);
        return true;
    }

    // 依次走过路径(场景path下同名物体的HOPath)的点
    protected override bool Ready(object sender, object e)
    {
        _node = Find(sender);
        // A null path name fails without searching.
        Transform path = _path == null ? null : UnityTool.Find(Scene.pathRoot, _path);
        if (_node == null || path == null) return false;
        _points = path.GetComponent<Holoville.HOTween.Path.HOPath>().GetPoints();
        _index = 0;
        return true;
    }

    protected override void Update()
    {
        if (!_node || _index >= _points.Length) { PopSelf(); return; }
        // The index advances only when MoveTo reports the point reached; the token ends after the
        // last point or when the formation is gone.
        if (TokenSender.MoveTo(_node.trans, _points[_index], _speed)) _index++;
    }
}

public class TokenPhalanxRandTarget : TokenPhalanxBase
{
    protected float _speed;
    protected float _stay;
    Vector3 _target;
    float _timeMove;

    public override string GetDetail(bool is_name) { return is_name ? "阵型随机目标" : "参数:速度,[停留时间,默认:0]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0, 1);
        param.Read(ref _stay, 1, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _node = Find(sender);
        // The first target is the formation's own position and _timeMove is 0, so the first random
        // point is chosen as soon as MoveTo reports arrival there.
        _target = _node == null ? Vector3.zero : _node.trans.position;
        _timeMove = 0;
        return _node != null;
    }

    // 到达后停留一段时间, 再走向场上上半部的下一个随机点, 直到阵型删除
    protected override void Update()
    {
        if (!_node) { PopSelf(); return; }
        // Nothing happens while the stay time runs or until the current target is reached.
        if (GameTask.runTime.time < _timeMove || !TokenSender.MoveTo(_node.trans, _target, _speed)) return;
        // x is drawn from -4 to 4 and y from 1 to 7, with z at 0; with stay 2, the formation holds
        // the point it reached for 2 seconds of game time before heading to the new one.
        _target = new Vector3(Maths.Rand(-4f, 4f), Maths.Rand(1f, 7f));
        _timeMove = GameTask.runTime.time + _stay;
    }
}

public class TokenBossEnterPhalanx : SKY.Token
{
    protected string _team;

    public override string GetDetail(bool is_name) { return is_name ? "BOSS进入阵型" : "参数:阵型位置"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _team, 0, "");
        return true;
    }

    // BOSS占用阵型位置里第一个没用过的点, 跟随阵型
    protected override bool Ready(object sender, object e)
    {
        Phalanx node = TokenPhalanxBase.Find(sender);
        Monster boss = GameTask.boss;
        if (node == null || !boss) return false;
        List<PhalanxLink> links = node.GetTeam(_team, true);
        // Fails when the team has no points; otherwise the boss takes the first point returned and
        // switches to following it.
        if (links.Count == 0) return false;
        links[0].LinkMonster(boss);
        boss.SwitchAction(new ActionFollowPhalanx(links[0]));
        return true;
    }
}

public class TokenPhalanxRandom : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型随机排列" : "无参"; }

    // 打乱阵型的点, 怪物按新顺序重新占点
    protected override bool Ready(object sender, object e)
    {
        Phalanx node = TokenPhalanxBase.Find(sender);
        if (node == null) return false;
        // Monsters are collected before the links are cleared, since clearing sets each point's
        // monster to null.
        List<Monster> monsters = node.GetTeam("", false).ConvertAll(p => p.monster);
        node.GetTeam("", false).ForEach(p => p.LinkMonster(null));
        node.RandomShuffle("");
        List<PhalanxLink> links = node.GetTeam("", false);
        for (int i = 0; i < links.Count; i++)
        {
            // Pairs the i-th monster of the old order with the i-th point after shuffling,
            // skipping empty, destroyed or dead entries.
            Monster m = monsters[i];
            if (!m || m.isDied) continue;
            m.SwitchAction(new ActionFollowPhalanx(links[i]), true);
            links[i].LinkMonster(m);
        }
        return true;
    }
}

public class TokenPhalanxChangeAI : SKY.Token
{
    protected string _script;

    public override string GetDetail(bool is_name) { return is_name ? "阵型切换AI" : "参数:AI脚本"; }

    public override bool Parse(ParseParam param)
    {
        _script = string.Join(",", param.ToArray(0));
        return true;
    }

    // 阵型的每个怪物换成这个AI脚本
    protected override bool Ready(object sender, object e)
    {
        Phalanx node = TokenPhalanxBase.Find(sender);
        if (node == null) return false;
        // Each monster gets its own AiScript built from the same text.
        node.ForEach(m => m.ai = new AiScript(_script));
        return true;
    }
}

public class TokenPhalanxWaitMonsterIdle : TokenPhalanxBase
{
    public override string GetDetail(bool is_name) { return is_name ? "阵型等待怪物空闲" : "无参"; }

    protected override bool Ready(object sender, object e)
    {
        _node = Find(sender);
        return _node != null;
    }

    // 所有怪物都回到空闲行为时结束
    protected override void Update()
    {
        bool idle = true;
        // An empty or destroyed formation leaves idle true, and the token ends at once.
        if (_node) _node.ForEach(m => idle &= m.actionIsIdle);
        if (idle) PopSelf();
    }
}

public class TokenBossOutPhalanx : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS离开阵型" : "无参"; }

    // BOSS离开阵型的点, 回到出生位置
    protected override bool Ready(object sender, object e)
    {
        Monster boss = GameTask.boss;
        // Fails when there is no boss or the boss is not linked to a formation point.
        if (!boss || boss.teamLink == null) return false;
        boss.teamLink.LinkMonster(null);
        boss.SwitchAction(new ActionMoveTarget(boss, GameTask.GetCreatePos("顶正中"), 0));
        return true;
    }
}

public class TokenBossHPShare : TokenPhalanxBase
{
    public override string GetDetail(bool is_name) { return is_name ? "BOSS血量共享" : "无参"; }

    protected override bool Ready(object sender, object e)
    {
        _node = Find(sender);
        // Ready fails when either the formation or the boss is missing.
        return _node != null && GameTask.boss;
    }

    // 阵型怪物受到的伤害转给BOSS, BOSS死亡时阵型怪物一起死亡
    protected override void Update()
    {
        Monster boss = GameTask.boss;
        if (!_node || !boss) { PopSelf(); return; }
        _node.ForEach(m =>
        {
            // The boss is skipped when it is itself a member of the formation.
            if (m == boss) return;
            if (boss.isDied) { m.OnHit(null, 1000000); return; }
            // Any HP lost since the last frame is restored and passed on to the boss: a member at
            // 70 of 100 HP goes back to 100, and the boss takes a 30 hit.
            double harm = m.attr.get(Attr.HP_MAX) - m.attr.get(Attr.HP);
            if (harm <= 0) return;
            m.attr.set(Attr.HP, m.attr.get(Attr.HP_MAX));
            boss.OnHit(null, (float)harm);
        });
        // Ends after the frame in which the boss died, once each member has been hit.
        if (boss.isDied) PopSelf();
    }
}

public class TokenAlwaySpeed : TokenPhalanxBase
{
    protected float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "阵型恒定速度" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _node = Find(sender);
        return _node != null;
    }

    // 阵型建好后(下一帧)以恒定速度跟随, 怪物不受减速影响
    protected override void Update()
    {
        if (_node)
        {
            _node.speedFollow = _speed;
            // The flag is set only on members present in this frame; the token then ends.
            _node.ForEach(m => m.isAlwaysSpeed = true);
        }
        PopSelf();
    }
}
