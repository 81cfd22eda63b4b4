/*
 * Hit effects that run where a bullet strikes. TokenBulletHit.Ready casts the sender to Bullet and
 * e to MonsterObj, returns false if either is missing, and passes both to the typed Ready that
 * each subclass implements. Each subclass reads its numbers in Parse with defaults, and several
 * scale their harm as the bullet's power times a rate. Shadow copies the bullet's object under
 * bulletRoot, and every tween played on such a copy destroys it on completion. Delayed effects go
 * through DelayAction.Exec and check that their object still exists before acting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;

// A bullet's tokens run where it hits (Bullet.Hit): the sender is the bullet, e the target. Harm is a rate of the
// bullet's power.
public abstract class TokenBulletHit : SKY.Token
{
    protected override bool Ready(object sender, object e)
    {
        Bullet b = sender as Bullet;
        MonsterObj target = e as MonsterObj;
        // These are Unity object tests, so a bullet or target that has already been destroyed also
        // fails here.
        if (!b || !target) return false;
        return Ready(b, target);
    }

    protected abstract bool Ready(Bullet b, MonsterObj target);

    // the bullet ends on its hit: a copy of its model that hits nothing shows what goes on
    protected static Transform Shadow(Bullet b)
    {
        GameObject t = (GameObject)GameObject.Instantiate(b.gameObject);
        // The copy keeps the bullet's position and rotation but has its tag reset to "Untagged".
        t.tag = "Untagged";
        t.transform.parent = Scene.bulletRoot;
        t.transform.position = b.transform.position;
        t.transform.rotation = b.transform.rotation;
        return t.transform;
    }
}

// bullets of the weapon fan out over the angle from the target, onward along the shot
public class TokenBulletSplit : TokenBulletHit
{
    string _weapon;
    int _count;
    float _angle;

    public override string GetDetail(bool is_name) { return is_name ? "子弹分裂" : "参数:子弹ID,数量,角度"; }

    public override bool Parse(ParseParam param)
    {
        // Defaults: no weapon id, 2 bullets, a 30 degree fan.
        param.Read(ref _weapon, 0, "");
        param.Read(ref _count, 1, 2);
        param.Read(ref _angle, 2, 30);
        return true;
    }

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        TableWeapon w = TableRecordTemplate<TableWeapon, string>.Get(_weapon);
        // An owner is required because the fan's direction runs from the owner through the target.
        if (w == null || !b.owner) return false;
        Vector3 dir = target.trans.position - b.owner.trans.position;
        dir.z = 0;
        // Flattened to the xy plane and then made a unit vector, so only the direction matters.
        dir = dir / dir.magnitude;
        for (int i = 0; i < _count; i++) {
            // The fan is spread evenly and centred on dir: with 3 bullets over 30 degrees, i = 0,
            // 1, 2 gives -15, 0 and 15 degrees; a single bullet gets no turn and flies straight
            // along dir.
            Vector3 d = Quaternion.Euler(0, 0, _count > 1 ? _angle * i / (_count - 1) - _angle / 2 : 0) * dir;
            // from clear of the target, so that they do not hit it again
            Bullet.Create(w.bullet, b.owner, target.trans.position + d * target.radius * 4, d, w.bulletSpeed, b.power);
        }
        return true;
    }
}

public class TokenBulletBomb : TokenBulletHit
{
    float _range;
    float _rate;

    public override string GetDetail(bool is_name) { return is_name ? "子弹爆炸" : "参数:范围,伤害比例"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _range, 0, 1);
        param.Read(ref _rate, 1, 1);
        return true;
    }

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        // The blast is centred on the bullet, not the target, and hits only the enemy layer; with
        // power 10 and rate 0.5 it deals 5.
        Scene.I().Bomb(b.transform.position, _range, b.power * _rate, Define.BULLET_HIT_EFFECT, Define.layerEnemy);
        return true;
    }
}

public class TokenBulletBombRect : TokenBulletHit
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

    // the rectangle stands on the target
    protected override bool Ready(Bullet b, MonsterObj target)
    {
        // Height is passed before width here, the reverse of the order in Parse.
        Scene.I().RectBomb(target, _height, _width, b.power * _rate, null, Define.BULLET_HIT_EFFECT);
        return true;
    }
}

public class TokenBulletAddState : TokenBulletHit
{
    string _state;

    public override string GetDetail(bool is_name) { return is_name ? "子弹加状态" : "参数:状态ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _state, 0);
        return true;
    }

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        // Succeeds only when the state was actually added; the bullet's owner is recorded as the
        // state's source.
        return target.StateAdd(_state, new AttrParam(target, b.owner)) != null;
    }
}

// the monsters around the bullet take the state
public class TokenBulletAreaState : TokenRangeState
{
    public override string GetDetail(bool is_name) { return is_name ? "子弹范围状态" : "参数:状态ID,范围"; }
}

// the bullet grows (or shrinks) by the rate over the time where it hit
public class TokenBulletScale : TokenBulletHit
{
    float _scale;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "子弹缩放" : "参数:比例,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _scale, 0, 1);
        // Defaults are scale 1 and time 0, which leave the copy unchanged.
        param.Read(ref _time, 1, 0);
        return true;
    }

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        Transform t = Shadow(b);
        HOTween.To(t, _time, new TweenParms().Prop("localScale", t.localScale * _scale).OnComplete(() => GameObject.Destroy(t.gameObject)));
        return true;
    }
}

// the target is hurt again after the delay, if it still lives
public class TokenBulletDelayHarm : TokenBulletHit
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

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        MonsterObj atk = b.owner;
        // Owner and power are captured now, so the delayed hit still uses them even after the
        // bullet is gone.
        float power = b.power * _rate;
        DelayAction.Exec(_time, () => {
            // A target that died or was destroyed during the delay is skipped.
            if (target && !target.isDied) target.OnHit(atk, power);
        });
        return true;
    }
}

// past the target the bullet flies back to its shooter
public class TokenBulletOverFlyHome : TokenBulletHit
{
    float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "子弹飞回" : "参数:速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0, 10);
        return true;
    }

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        if (!b.owner) return false;
        Transform t = Shadow(b);
        Vector3 home = b.owner.trans.position;
        // The copy keeps its own z, so it moves only in the play plane.
        home.z = t.position.z;
        // The tween lasts distance divided by speed: 20 units at the default speed 10 takes 2
        // seconds.
        HOTween.To(t, Vector3.Distance(t.position, home) / _speed, new TweenParms().Prop("position", home)
            .OnComplete(() => GameObject.Destroy(t.gameObject)));
        return true;
    }
}

// a model shows on the target for the time
public class TokenBulletAtkModelShow : TokenBulletHit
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

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        // A missing prefab fails the token before anything is created.
        if (Resources.Load(_model) == null) return false;
        GameObject model = UnityTool.LoadPrefab(_model, Scene.bulletRoot, Vector3.zero, Vector3.one);
        model.transform.position = target.trans.position;
        // The shown model is destroyed after _time seconds, 0.5 by default.
        GameObject.Destroy(model, _time);
        return true;
    }
}

// the laser stretches to the length along its y over the time
public class TokenLaserScale : TokenBulletHit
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

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        Transform t = Shadow(b);
        // Only the y scale is tweened; x and z keep the copy's current values.
        HOTween.To(t, _time, new TweenParms().Prop("localScale", new Vector3(t.localScale.x, _length, t.localScale.z))
            .OnComplete(() => GameObject.Destroy(t.gameObject)));
        return true;
    }
}

// a battery hit is hidden, and out of the fight, for the time
public class TokenBatterHide : TokenBulletHit
{
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔隐藏" : "参数:隐藏时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0, 0);
        return true;
    }

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        Battery battery = target as Battery;
        // Any target that is not a Battery fails the token.
        if (!battery) return false;
        battery.gameObject.SetActive(false);
        DelayAction.Exec(_time, () => {
            // The battery is shown again only if it still exists when the delay ends.
            if (battery) battery.gameObject.SetActive(true);
        });
        return true;
    }
}

// from the target the lightning jumps to the nearest monster in range not yet struck, and hurts it
public class TokenBulletLightning : TokenBulletHit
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

    protected override bool Ready(Bullet b, MonsterObj target)
    {
        // The first target is in the struck list from the start, so a jump can never return to it.
        List<MonsterObj> struck = new List<MonsterObj> { target };
        for (int i = 0; i < _count; i++) {
            // Each jump searches around the monster that was struck last, not around the first
            // target.
            Vector3 pos = struck[struck.Count - 1].trans.position;
            MonsterObj next = null;
            // dis starts at the range and shrinks to each closer candidate, so the nearest
            // unstruck monster wins; on equal distances the one visited later replaces the
            // earlier.
            float dis = _range;
            TokenGameTool.ForRange(pos, _range, m => {
                float d = Maths.Distance2D(m.trans.position, pos);
                if (d <= dis && !struck.Contains(m)) { next = m; dis = d; }
            });
            // The chain ends early once no unstruck monster is in range.
            if (next == null) break;
            struck.Add(next);
            Scene.EffectOnce(Define.BULLET_HIT_EFFECT, next.trans.position);
            // Each jump deals power times rate: with 3 jumps, power 20 and rate 0.5, up to three
            // extra monsters take 10 each, and the first target takes nothing from this token.
            next.OnHit(b.owner, b.power * _rate);
        }
        return true;
    }
}
