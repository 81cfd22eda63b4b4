/*
 * Card effects that act on the battlefield when a card token fires: each class reads its settings
 * in Parse and acts in Ready. They spawn friendly monsters at random player positions, an air unit
 * riding the pet mount, shrink and kill every non-boss monster, or march every monster to one
 * point. Timed parts are handed to Unity's delayed Destroy or to HOTween, so none of these tokens
 * keeps running after Ready returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;

public class TokenCreateFriend : SKY.Token
{
    protected string _monster;
    protected int _count;
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "创建友军" : "参数:友军怪物,数量,持续时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _monster, 0);
        param.Read(ref _count, 1, 1);
        param.Read(ref _time, 2);
        return true;
    }

    // 友军在平台上随机出生, 持续时间到后消失(0为一直存在)
    protected override bool Ready(object sender, object e)
    {
        for (int i = 0; i < _count; i++)
        {
            // Each pass takes its own random spot from GameTask.getPlayerRandPos, so the friends
            // spread out. False is the side flag, matching how the dummy tokens pass the owner's
            // isEnemy.
            Monster m = TableMonster.Create(_monster, GameTask.getPlayerRandPos(), false);
            if (m != null && _time > 0) GameObject.Destroy(m.gameObject, _time);
        }
        return true;
    }
}

public class TokenCreateAir : SKY.Token
{
    protected string _monster;
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "创建空中支援" : "参数:飞机怪物,持续时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _monster, 0);
        param.Read(ref _time, 1);
        return true;
    }

    // 飞机在宠物挂点出现并跟随它
    protected override bool Ready(object sender, object e)
    {
        Monster m = TableMonster.Create(_monster, Scene.petRoot.position, false);
        if (m == null) return false;
        // Parenting to Scene.petRoot is what makes the plane follow; the delayed Destroy still
        // removes it when _time is above 0.
        m.trans.parent = Scene.petRoot;
        if (_time > 0) GameObject.Destroy(m.gameObject, _time);
        return true;
    }
}

public class TokenZoomOutDel : SKY.Token
{
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "缩小消灭" : "参数:缩小时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0);
        return true;
    }

    // 除BOSS外的怪物缩小到没有, 然后死亡
    protected override bool Ready(object sender, object e)
    {
        Scene.ForEach(true, m =>
        {
            if (m == GameTask.boss) return;
            HOTween.To(m.trans, _time, new TweenParms().Prop("localScale", Vector3.zero).OnComplete(() =>
            {
                // The tween may finish after the monster is already gone, so the Unity null check
                // guards the hit.
                if (m) m.OnHit(null, 1000000);
            }));
        });
        return true;
    }
}

public class TokenTogether : SKY.Token
{
    protected float _time;
    protected Vector3 _pos;

    public override string GetDetail(bool is_name) { return is_name ? "怪物聚集" : "参数:聚集时间,聚集位置x,y"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0, 1);
        param.Read(ref _pos.x, 1);
        param.Read(ref _pos.y, 2);
        return true;
    }

    // 怪物在聚集时间内走到聚集位置, 然后继续原来的行为
    protected override bool Ready(object sender, object e)
    {
        Scene.ForEach(true, m =>
        {
            Vector3 pos = _pos;
            pos.z = m.trans.position.z;
            // Speed is distance over time, so every monster arrives together: 6 units away with
            // _time 2 gives speed 3, and 2 units away gives 1.
            m.SwitchAction(new ActionMoveTarget(m, pos, Vector3.Distance(m.trans.position, pos) / _time));
        });
        return true;
    }
}
