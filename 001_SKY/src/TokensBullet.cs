using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;

// A bullet's tokens run when it hits: the sender is the bullet, e an AttrParam of the monster hit and the shooter.
// Harm is a rate of the shooter's power.

public class TokenBulletSplit : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹分裂" : "参数:子弹ID,数量,角度"; }
}

public class TokenBulletBomb : SKY.Token
{
    protected float _range;
    protected float _rate;

    public override string GetDetail(bool is_name) { return is_name ? "子弹爆炸" : "参数:范围,伤害比例"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _range, 0, 1);
        param.Read(ref _rate, 1, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        if (p == null || p.atk == null) return false;
        Scene.I().Bomb(TokenGameTool.Pos(sender), _range, p.atk.power * _rate, Define.SHIELD_HIT_EFFECT, Define.layerEnemy);
        return true;
    }
}

public class TokenBulletBombRect : SKY.Token
{
    float _width;
    float _height;
    float _rate;

    public override string GetDetail(bool is_name) { return is_name ? "子弹矩形爆炸" : "参数:宽,高,伤害比例"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _width, 0, 1);
        param.Read(ref _height, 1, 1);
        param.Read(ref _rate, 2, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        if (p == null || p.self == null || p.atk == null) return false;
        // the rectangle stands on the monster hit
        Scene.I().RectBomb(p.self, _height, _width, p.atk.power * _rate, null, Define.SHIELD_HIT_EFFECT);
        return true;
    }
}

public class TokenBulletAddState : SKY.Token
{
    string _state;

    public override string GetDetail(bool is_name) { return is_name ? "子弹加状态" : "参数:状态ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _state, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        if (p == null || p.self == null) return false;
        return p.self.StateAdd(_state, new AttrParam(p.self, p.atk, p.level)) != null;
    }
}

// the monsters around the bullet take the state
public class TokenBulletAreaState : TokenRangeState
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹范围状态" : "参数:状态ID,范围"; }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        TokenGameTool.ForRange(TokenGameTool.Pos(sender), _range, m => m.StateAdd(_state, new AttrParam(m, p != null ? p.atk : null, p != null ? p.level : 0)));
        return true;
    }
}

public class TokenBulletScale : SKY.Token
{
    float _scale;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "子弹缩放" : "参数:比例,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _scale, 0, 1);
        param.Read(ref _time, 1, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        GameObject t = sender as GameObject;
        if (!t) return false;
        HOTween.To(t.transform, _time, new TweenParms().Prop("localScale", t.transform.localScale * _scale));
        return true;
    }
}

// the monster hit is hurt again after the delay, if it still lives
public class TokenBulletDelayHarm : SKY.Token
{
    float _time;
    float _rate;

    public override string GetDetail(bool is_name) { return is_name ? "子弹延迟伤害" : "参数:延迟时间,伤害比例"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0, 0);
        param.Read(ref _rate, 1, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        if (p == null || p.self == null || p.atk == null) return false;
        MonsterObj self = p.self, atk = p.atk;
        float power = atk.power * _rate;
        DelayAction.Exec(_time, () => {
            if (self && !self.isDied) self.OnHit(atk, power);
        });
        return true;
    }
}

// the bullet stops its flight and goes back to its shooter, where it ends
public class TokenBulletOverFlyHome : SKY.Token
{
    float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "子弹飞回" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0, 10);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        GameObject t = sender as GameObject;
        AttrParam p = e as AttrParam;
        if (!t || p == null || !p.atk) return false;
        Bullet b = t.GetComponent<Bullet>();
        if (b != null) b.enabled = false;
        Vector3 home = p.atk.trans.position;
        HOTween.To(t.transform, Vector3.Distance(t.transform.position, home) / _speed, new TweenParms().Prop("position", home)
            .OnComplete(() => GameObject.Destroy(t)));
        return true;
    }
}

// a model shows on the monster hit for the time
public class TokenBulletAtkModelShow : SKY.Token
{
    string _model;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "子弹攻击模型显示" : "参数:模型名称,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _model, 0);
        param.Read(ref _time, 1, 0.5f);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        if (p == null || !p.self) return false;
        GameObject model = UnityTool.LoadPrefab("model/" + _model, Scene.bulletRoot, Vector3.zero, Vector3.one);
        if (!model) return false;
        model.transform.position = p.self.trans.position;
        GameObject.Destroy(model, _time);
        return true;
    }
}

// the laser stretches to the length along its y
public class TokenLaserScale : SKY.Token
{
    float _length;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "激光缩放" : "参数:长度,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _length, 0, 1);
        param.Read(ref _time, 1, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        GameObject t = sender as GameObject;
        if (!t) return false;
        Vector3 scale = t.transform.localScale;
        scale.y = _length;
        HOTween.To(t.transform, _time, new TweenParms().Prop("localScale", scale));
        return true;
    }
}

// the shooting battery is hidden, and out of the fight, for the time
public class TokenBatterHide : SKY.Token
{
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔隐藏" : "参数:隐藏时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        Battery b = p != null ? p.atk as Battery : null;
        if (!b) return false;
        b.gameObject.SetActive(false);
        DelayAction.Exec(_time, () => {
            if (b) b.gameObject.SetActive(true);
        });
        return true;
    }
}

// from the monster hit, the lightning jumps to the nearest monster in range not yet struck, and hurts it
public class TokenBulletLightning : SKY.Token
{
    int _count;
    float _range;
    float _rate;

    public override string GetDetail(bool is_name) { return is_name ? "子弹闪电链" : "参数:跳跃次数,范围,伤害比例"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _count, 0, 1);
        param.Read(ref _range, 1, 1);
        param.Read(ref _rate, 2, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        AttrParam p = e as AttrParam;
        if (p == null || !p.self || p.atk == null) return false;
        List<MonsterObj> struck = new List<MonsterObj> { p.self };
        for (int i = 0; i < _count; i++) {
            Vector3 pos = struck[struck.Count - 1].trans.position;
            MonsterObj next = null;
            float dis = _range;
            TokenGameTool.ForRange(pos, _range, m => {
                float d = SKY.Maths.Distance2D(m.trans.position, pos);
                if (d <= dis && !struck.Contains(m)) { next = m; dis = d; }
            });
            if (next == null) break;
            struck.Add(next);
            Scene.EffectOnce(Define.SHIELD_HIT_EFFECT, next.trans.position);
            next.OnHit(p.atk, p.atk.power * _rate);
        }
        return true;
    }
}
