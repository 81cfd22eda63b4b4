/*
 * Tokens that work through named child transforms (dummies) of a monster's model. Each finds the
 * dummy by name under the sender's transform with UnityTool.Find. It then spawns a child monster
 * on it, fires the children already parented there, plays an effect at it or places a hit part on
 * it. The subclasses reuse _dummy from TokenCreateChild but read it from parameter 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// dummy怪: 对象模型上的挂点(同名子物体)挂着子怪, 特效, 受击部位
/// </summary>
public class TokenCreateChild : TokenObj
{
    string _monster;
    protected string _dummy;

    public override string GetDetail(bool is_name) { return is_name ? "创建子怪" : "参数:怪物ID,挂点名称"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _monster, 0);
        param.Read(ref _dummy, 1);
        return true;
    }

    // 子怪跟着挂点走
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        Transform dummy = UnityTool.Find(m.trans, _dummy);
        // The child takes the owner's isEnemy, so it fights on the same side; parenting it to the
        // dummy makes it move with that point.
        Monster child = TableMonster.Create(_monster, dummy.position, m.isEnemy);
        if (child == null) return false;
        child.trans.parent = dummy;
        return true;
    }
}

public class TokenChildFire : TokenCreateChild
{
    public override string GetDetail(bool is_name) { return is_name ? "子怪开火" : "参数:挂点名称"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _dummy, 0);
        return true;
    }

    // 挂点上的子怪用自己的武器开火
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        bool ret = false;
        // GetComponentsInChildren also sees a Monster on the dummy itself. The result is true when
        // at least one of them produced a bullet.
        foreach (Monster child in UnityTool.Find(m.trans, _dummy).GetComponentsInChildren<Monster>()) {
            if (TokenBullet.Fire(child) != null) ret = true;
        }
        return ret;
    }
}

public class TokenChildDummyEffect : TokenCreateChild
{
    string _effect;

    public override string GetDetail(bool is_name) { return is_name ? "子怪特效" : "参数:挂点名称,特效ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _dummy, 0);
        param.Read(ref _effect, 1);
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        Transform dummy = UnityTool.Find(m.trans, _dummy);
        return EffectTool.PlayOnce(_effect, dummy.position, false, dummy) != null;
    }
}

public class TokenCreateHitPart : TokenCreateChild
{
    float _size;

    public override string GetDetail(bool is_name) { return is_name ? "创建受击部位" : "参数:部位名称,大小"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _dummy, 0);
        param.Read(ref _size, 1, 1);
        return true;
    }

    // 部位放在同名挂点上, 受击转给对象
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // The part is moved onto the dummy's world position after MonsterPart.Create, and Ready
        // always reports success.
        MonsterPart part = MonsterPart.Create(m, _dummy, _size);
        part.trans.position = UnityTool.Find(m.trans, _dummy).position;
        return true;
    }
}
