using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 子弹: 从发射点沿方向飞, 飞出 Define.bulletMaxDistance 就没了.
/// 打中对方(敌人的子弹打玩家一方, 玩家一方的打敌人)一次: 伤害, 击中特效, 击中指令, 然后消失
/// </summary>
public class Bullet : UnityEngine.MonoBehaviour
{
    MonsterObj _owner;
    bool _isEnemy;
    Vector3 _dir;
    float _speed;
    float _power;
    float _distance;
    float _last;
    bool _isColliderHit = true;
    TokenBase _tokenHit;

    public bool isColliderHit { get { return _isColliderHit; } }
    public MonsterObj owner { get { return _owner; } }
    public float power { get { return _power; } }

    /// <summary>
    /// A bullet of the model under the bullet root, from pos along dir (its up axis turned that way).
    /// tokenHit acts where it hits: sender the bullet, e the target.
    /// </summary>
    public static Bullet Create(string model, MonsterObj owner, Vector3 pos, Vector3 dir, float speed, float power, TokenBase tokenHit = null)
    {
        GameObject obj = UnityTool.LoadPrefab(model, Scene.bulletRoot, Vector3.zero, Vector3.one);
        Transform trans = obj.transform;
        pos.z = owner.isEnemy ? Define.BULLET_MONSTER_Z : Define.BULLET_PLAYER_Z;
        trans.position = pos;
        trans.eulerAngles = Maths.SpriteEulerAngles(Vector3.zero, dir, -90);
        obj.tag = Define.tagBullet;
        Define.AddBox(obj);
        // the monsters' bullets are on the enemy layer (Scene.ClearBullet takes them) and meet the player's side
        // through their own MonsterObj (its bullet branch); the player's are met by the monsters they reach
        if (owner.isEnemy)
        {
            obj.layer = Define.layerEnemy;
            obj.AddComponent<MonsterObj>();
        }
        Bullet b = obj.AddComponent<Bullet>();
        b._owner = owner;
        b._isEnemy = owner.isEnemy;
        b._dir = dir / dir.magnitude;
        b._speed = speed;
        b._power = power;
        b._tokenHit = tokenHit;
        b._last = GameTask.runTime.time;
        return b;
    }

    void Update()
    {
        float now = GameTask.runTime.time;
        float step = _speed * (now - _last);
        _last = now;
        transform.position += _dir * step;
        _distance += step;
        if (_distance > Define.bulletMaxDistance) Destroy(gameObject);
    }

    public void Attack(MonsterObj target)
    {
        if (!_isColliderHit || target == null || target.isDied || target.isEnemy == _isEnemy)
            return;
        _isColliderHit = false;
        target.OnHit(_owner, _power, null);
        Hit(target);
    }

    // a monster's bullet on the platform: the player is hit
    public void AttackShip()
    {
        if (!_isColliderHit)
            return;
        _isColliderHit = false;
        Player.I().OnHit(_owner, _power, null);
        Hit(Player.I());
    }

    void Hit(MonsterObj target)
    {
        Scene.EffectOnce(Define.BULLET_HIT_EFFECT, transform.position);
        if (_tokenHit != null) _tokenHit.Exec(this, target);
        Destroy(gameObject);
    }
}
