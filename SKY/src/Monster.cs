using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 怪物(和友军): 怪物表的血量和速度, AI脚本, 没有AI又不在阵形里就顺着战道往下走.
/// 血没了就死: 掉落(阵形的由阵形决定), BOSS的死还要推镜头; 走出屏幕的敌人就没了
/// </summary>
public class Monster : TokenAi
{
    public static bool BOSS死亡中;
    public static bool 友军无敌;

    // after the monsters are gone: no boss is left
    public static void Clear()
    {
        GameTask.boss = null;
    }

    public static void NewPlayer()
    {
        友军无敌 = false;
    }

    protected TableMonster _table;
    public TableMonster table { get { return _table; } }
    public Phalanx phalanxCreate { get; set; }
    public PhalanxLink teamLink { get; set; }

    /// <summary>
    /// HP is the table's times the stage's rate (the boss rate for the stage's boss id).
    /// isPhalanx: a formation leads it, so it does not walk its own lane.
    /// </summary>
    public void Init(TableMonster table, bool isEnemy, bool isPhalanx)
    {
        _table = table;
        _isEnemy = isEnemy;
        _isDied = false;
        _birthdayPos = _trans.position;
        _angleObj = table.angleObj;
        _model = new ModelBase();
        _model.PoseEvent += OnPoseEvent;
        _runTime = GameTask.runTime;
        _obj.tag = isEnemy ? Define.tagEnemy : Define.tagPlayer;
        _obj.layer = isEnemy ? Define.layerEnemy : Define.layerPlayer;
        Define.AddBox(_obj);

        bool isBoss = GameTask.I() != null && GameTask.I().bossId == table.id;
        _attr = new AttrData(26u);
        _attr.set(Attr.HP_MAX, table.hp * (isBoss ? GameTask.hpBossRate : GameTask.hpRate));
        _attr.set(Attr.HP, _attr.get(Attr.HP_MAX));
        _attr.set(Attr.MOVE_SPEED, table.speed);
        _attr.set(Attr.HARM_SENOND, table.harmSecond);
        _attrState = new AttrData(26u);
        _attrState.Copy(_attr);

        if (!string.IsNullOrEmpty(table.ai))
            ai = new AiScript(table.ai);
        else if (!isPhalanx)
            SwitchAction(new ActionMove(Vector3.down, 0, 0), true);
    }

    public override bool OnHit(MonsterObj obj, float power, MonsterObj hit = null)
    {
        if (_isDied || power == 0)
            return false;
        if (power > 0)
        {
            if (!_isEnemy && 友军无敌)
                return true;
            // a shield takes the hit
            if (_attr[Attr.SHIELD] > 0)
            {
                EffectOnce(Define.SHIELD_HIT_EFFECT);
                Sound.I().PlaySound(Define.SHIELD_HIT_SOUND);
                return true;
            }
        }
        // negative power heals, up to the full HP
        _attr.set(Attr.HP, _attr.get(Attr.HP) - power, Attr.HP_MAX);
        if (_attr.get(Attr.HP) <= 0)
            Die(obj);
        return true;
    }

    // killed by itself (running into the platform), or with no stage loaded, it drops nothing
    void Die(MonsterObj killer)
    {
        _isDied = true;
        bool isBoss = this == GameTask.boss;
        if (phalanxCreate != null)
            phalanxCreate.OnDie(this);
        else if (killer != this && GameTask.table != null)
            GameTask.I().OnDrop(this, isBoss);
        if (isBoss)
        {
            // the camera closes in on the falling boss while the game stands still
            BOSS死亡中 = true;
            GameTask.I().OnBossDie();
            Scene.I().CameraNear(_trans.position);
            DelayAction.Exec(1.1f, () => { BOSS死亡中 = false; }, RealRunTime.TIME);
        }
        Destroy(_obj);
    }

    protected override void Update()
    {
        // the game paused (the revive screen): monsters stand still, also those moved by the frame's time
        if (App.isPause) return;
        _model.Update();
        base.Update();
        if (_isEnemy && !_isDied && Define.isMonsterOut(_trans.position))
            Destroy(_obj);
    }
}
