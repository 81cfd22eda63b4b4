/*
 * Defines hit-reaction tokens that act on the object a token sender resolves to: knock it back,
 * stun it, scale it briefly, or run a nested script with the same sender and argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;

public class TokenHitBack : SKY.Token
{
    protected float _distance;
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "击退" : "参数:距离,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _distance, 0);
        param.Read(ref _time, 1, 0.2f);
        return true;
    }

    // 被击中的对象在时间内向上退开距离, 然后继续原来的行为
    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null || m.isDied) return false;
        // Speed is distance over time: distance 2 in 0.2 seconds moves the object upward at 10
        // units per second for 0.2 seconds.
        m.SwitchAction(new ActionMove(Vector3.up, _distance / _time, _time));
        return true;
    }
}

public class TokenHitDizzy : SKY.Token
{
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "击晕" : "参数:眩晕时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0);
        return true;
    }

    // 原地不动眩晕时间
    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null || m.isDied) return false;
        m.SwitchAction(new ActionNoFire(_time));
        return true;
    }
}

public class TokenHitScript : SKY.Token
{
    protected TokenBase _script;

    public override string GetDetail(bool is_name) { return is_name ? "击中脚本" : "参数:脚本"; }

    public override bool Parse(ParseParam param)
    {
        // All parameters from index 0 are joined back with commas, so a nested script keeps its
        // own comma-separated arguments.
        _script = TokenGame.I().Parse(string.Join(",", param.ToArray(0)));
        return true;
    }

    // 脚本以击中的发送者和参数执行
    protected override bool Ready(object sender, object e)
    {
        return _script != null && _script.Exec(sender, e) != null;
    }
}

public class TokenHitScale : SKY.Token
{
    protected float _scale;
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "击中缩放" : "参数:比例,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _scale, 0, 1);
        param.Read(ref _time, 1, 0.2f);
        return true;
    }

    // 缩放到比例再在时间内恢复
    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null) return false;
        // Each half of the yoyo takes half the time, and two loops return to the start: scale 1.5
        // with time 0.2 grows to 1.5 times in 0.1 seconds and shrinks back in the next 0.1.
        HOTween.To(m.trans, _time * 0.5f, new TweenParms().Prop("localScale", m.trans.localScale * _scale).Loops(2, LoopType.Yoyo));
        return true;
    }
}
