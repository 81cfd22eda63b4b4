/*
 * Collects object tokens that act on a MonsterObj resolved from the sender, plus camera, turret
 * and script tokens. TokenObj.Get turns a State, a GameObject or a MonsterObj sender into its
 * object, and TokenObj.Ready hands that object to a typed Ready override, failing when none is
 * found. Effects that last over time pass a closure to TokenEvery.Run, which calls it every frame
 * until it returns false, so the shared table token keeps no per-object state. TokenBullet holds
 * the weapon-table firing used by TokenWeaponAttack, TokenBullet itself and TokenFireLoop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 对象指令: 发送者是对象, 它的GameObject, 或对象上的状态
/// </summary>
public class TokenObj : SKY.Token
{
    /// <summary>
    /// A State resolves to the object that owns it, a GameObject to its MonsterObj component, and
    /// anything else is cast directly, giving null when it is none of these.
    /// </summary>
    public static MonsterObj Get(object sender)
    {
        State s = sender as State;
        if (s != null) return s.self;
        GameObject go = sender as GameObject;
        return go ? go.GetComponent<MonsterObj>() : sender as MonsterObj;
    }

    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = Get(sender);
        // Fails when the sender does not resolve to an existing object; the argument is passed on
        // only if it is an AttrParam, otherwise as null.
        return m && Ready(m, e as AttrParam);
    }

    /// <summary>
    /// The default does nothing and succeeds; subclasses override it to act on the resolved object.
    /// </summary>
    protected virtual bool Ready(MonsterObj m, AttrParam e) { return true; }
}

/// <summary>
/// 每帧执行一次, 返回false时结束; 表里的指令是各对象共用的, 每次执行各用一个
/// </summary>
public class TokenEvery : TokenTime
{
    Func<bool> _act;

    /// <summary>
    /// A new instance is made per call, so each closure runs in its own token and several can run
    /// at once.
    /// </summary>
    public static void Run(Func<bool> act) { new TokenEvery { _act = act }.Exec(null); }

    protected override bool Ready(object sender, object e) { return true; }

    /// <summary>
    /// Ends itself on the first frame the closure returns false.
    /// </summary>
    protected override void Update() { if (!_act()) PopSelf(); }
}

public class TokenAniRotate : TokenObj
{
    Vector3 _speed;

    public override string GetDetail(bool is_name) { return is_name ? "旋转动画" : "参数:旋转速度x,y,z"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed.x, 0);
        param.Read(ref _speed.y, 1);
        param.Read(ref _speed.z, 2);
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // Copied into a local so the closure keeps the speed read at this moment.
        Vector3 speed = _speed;
        // 对象消失时停止
        TokenEvery.Run(() => {
            if (!m) return false;
            // Speed is in degrees per second on each axis, scaled by the frame time: a y speed of
            // 90 turns the object 90 degrees each second.
            m.trans.Rotate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, speed.z * Time.deltaTime);
            return true;
        });
        return true;
    }
}

public class TokenAniRotateTarget : TokenObj
{
    float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "旋转朝向目标" : "参数:旋转速度"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _speed, 0);
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        float speed = _speed;
        // 朝向开火目标, 没有时朝向主角
        TokenEvery.Run(() => {
            if (!m || m.isDied) return false;
            // The target is checked every frame, so once the fire target is cleared the object
            // turns toward the player position instead.
            m.Look(m.fireTarget ? m.fireTarget.trans.position : Player.playerPos, speed);
            return true;
        });
        return true;
    }
}

public class TokenCamerQuake : SKY.Token
{
    float _power;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "镜头震动" : "参数:强度,时间"; }

    public override bool Parse(ParseParam param)
    {
        // Power and time both default to 0.5 when not given.
        param.Read(ref _power, 0, 0.5f);
        param.Read(ref _time, 1, 0.5f);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        Scene.I().CameraSnake(_time, _power, true);
        return true;
    }
}

public class TokenTaskSplitMonster : TokenObj
{
    DropList _monster;
    Express _count;

    public override string GetDetail(bool is_name) { return is_name ? "分裂怪物" : "参数:怪物掉落,数量"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // The count expression is evaluated with the sender's argument and truncated to int.
        return Create(_monster, (int)AttrValue.Calc(_count, e), m.trans.position) > 0;
    }

    // 在这个位置两侧排开
    public static int Create(DropList monster, int count, Vector3 pos)
    {
        // Offsets are centred on pos along x: count 3 gives -1, 0 and 1, count 2 gives -0.5 and
        // 0.5, and each monster is drawn separately from the drop list. Count 0 creates nothing
        // and makes Ready fail.
        for (int i = 0; i < count; i++) TableMonster.Create(monster.CalcOne(), pos + new Vector3(i - (count - 1) * 0.5f, 0), true);
        return count;
    }
}

public class TokenDrop : TokenObj
{
    DropList _item;

    public override string GetDetail(bool is_name) { return is_name ? "对象掉落" : "参数:掉落物品"; }

    public override bool Parse(ParseParam param)
    {
        _item = DropList.Parse(param.ToString(0), 0, true);
        return true;
    }

    // 在对象处掉落一个道具, 掉落为空时没有
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // The drop list yields an item id; an id not in the item table gives null and Ready fails.
        TableItem item = TableRecordTemplate<TableItem, string>.Get(_item.CalcOne());
        return item != null && Item.Create(item, m.trans.position) != null;
    }
}

public class TokenPlayAnimation : SKY.Token
{
    string _name;
    int _loop;

    public override string GetDetail(bool is_name) { return is_name ? "播放动画" : "参数:动画名称,[是否循环,默认:否]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _name, 0);
        param.Read(ref _loop, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // 对象播放动作, 其他物体播放它的动画
        MonsterObj m = TokenObj.Get(sender);
        // Objects use their own pose playback; other senders fall back to the first Animation
        // found under the GameObject.
        if (m) {
            m.PlayPose(_name, _loop != 0);
            return true;
        }
        GameObject go = sender as GameObject;
        Animation anim = go ? go.GetComponentInChildren<Animation>() : null;
        if (anim == null) return false;
        // Any non-zero loop value loops; 0 plays the animation once.
        anim.wrapMode = _loop != 0 ? WrapMode.Loop : WrapMode.Once;
        return anim.Play(_name);
    }
}

public class TokenWeaponAttack : TokenObj
{
    protected string _weapon;

    public override string GetDetail(bool is_name) { return is_name ? "武器攻击" : "参数:武器ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _weapon, 0);
        return true;
    }

    // 打向对方: 敌人打主角或随机一个炮塔, 友方打最近的怪
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // Set first because Aim reads fireTarget to choose the direction.
        m.fireTarget = m.isEnemy ? Pedestal.Find() : Scene.I().FindNearest(m.trans.position);
        return TokenBullet.Fire(m, _weapon, TokenBullet.Aim(m)) != null;
    }
}

public class TokenAbsorbGold : TokenObj
{
    float _range;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "吸金币" : "参数:范围,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _range, 0);
        param.Read(ref _time, 1);
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // The end time is fixed now on the game clock, so the pull lasts _time seconds of game run
        // time.
        float range = _range, timeOver = GameTask.runTime.time + _time;
        // 范围内的道具飞向对象, 到达时拾取
        TokenEvery.Run(() => {
            if (!m || GameTask.runTime.time > timeOver) return false;
            Vector3 pos = m.trans.position;
            foreach (Item item in Scene.itemRoot.GetComponentsInChildren<Item>()) {
                Vector3 d = pos - item.trans.position;
                // Depth is dropped so distance and movement are measured in the x-y plane only.
                d.z = 0;
                float step = Define.ITEM_ABSORB_SPEED * Time.deltaTime;
                if (d.magnitude > range) continue;
                // An item within one frame's step is picked up as if clicked; a farther one moves
                // exactly one step toward the object, since d scaled by step over its length has
                // length step.
                if (d.magnitude <= step) item.MouseClick();
                else item.trans.position += d * (step / d.magnitude);
            }
            return true;
        });
        return true;
    }
}

public class TokenExpelState : TokenObj
{
    string _type;

    public override string GetDetail(bool is_name) { return is_name ? "驱散状态" : "参数:状态类型"; }

    public override bool Parse(ParseParam param)
    {
        // All parameters are rejoined with commas before being read as a state type.
        _type = string.Join(",", param.ToArray(0));
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        m.StateExpel(Define.STATE_TYPE.Read(_type));
        return true;
    }
}

public class TokenCamerNear : TokenObj
{
    float _size;
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "镜头拉近" : "参数:镜头大小,时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _size, 0);
        param.Read(ref _time, 1, 0.5f);
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        Scene.I().CameraNear(m.trans.position, _time);
        // 给了大小时, 拉近到这个大小 (后加的动画覆盖拉近的6)
        if (_size > 0) {
            // Runs as a 0.3 second tween that ignores Time.timeScale, so it still plays when the
            // game's time scale changes.
            Holoville.HOTween.HOTween.To(Scene.fightCamera, 0.3f, new Holoville.HOTween.TweenParms().Prop("orthographicSize", _size).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
        }
        return true;
    }
}

public class TokenStateCheck : TokenObj
{
    string _state;
    TokenBase _script;

    public override string GetDetail(bool is_name) { return is_name ? "状态检查" : "参数:状态ID,[有状态时执行脚本]"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _state, 0);
        // Parameter 1 is parsed as a script; the detail text marks it as optional.
        _script = TokenGame.I().Parse(param.ToString(1));
        return true;
    }

    // 没有状态时返回false
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        if (m.StateFind(TableRecordTemplate<TableState, string>.Get(_state)) == null) return false;
        // The script runs with the object's GameObject as sender, which TokenObj.Get resolves back
        // to the same object.
        if (_script != null) _script.Exec(m.gameObject, e);
        return true;
    }
}

public class TokenSetAi : TokenObj
{
    string _script;

    public override string GetDetail(bool is_name) { return is_name ? "设定AI" : "参数:AI脚本"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _script, 0);
        return true;
    }

    // 换上新的脚本AI, 从第一步开始
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // Each call builds a fresh AiScript from the stored text.
        m.ai = new AiScript(_script);
        return true;
    }
}

public class TokenChangeModel : TokenObj
{
    string _model;

    public override string GetDetail(bool is_name) { return is_name ? "更换模型" : "参数:模型名称"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _model, 0);
        return true;
    }

    // 模型换成新模型的一份, 挂在对象下
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        m.obj.DelChilds(true);
        return UnityTool.LoadPrefab(_model, m.trans, Vector3.zero, Vector3.one) != null;
    }
}

public class TokenFlashPos : TokenObj
{
    DropList _pos;

    public override string GetDetail(bool is_name) { return is_name ? "闪现位置" : "参数:出生地掉落"; }

    public override bool Parse(ParseParam param)
    {
        _pos = DropList.Parse(param.ToString(0), 0, true);
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // One spawn-point name is drawn from the drop list and turned into a position by
        // GameTask.GetCreatePos.
        m.trans.position = GameTask.GetCreatePos(_pos.CalcOne());
        return true;
    }
}

public class TokenColliderDie : TokenObj
{
    public override string GetDetail(bool is_name) { return is_name ? "碰撞死亡" : "无参"; }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        m.colliderType = MonsterObj.ColliderType.Die;
        return true;
    }
}

public class TokenBullet : TokenWeaponAttack
{
    float _angle;

    public override string GetDetail(bool is_name) { return is_name ? "发射子弹" : "参数:子弹ID,[角度,默认:0]"; }

    public override bool Parse(ParseParam param)
    {
        // The angle comes from parameter 1, while the base Parse reads the bullet id from
        // parameter 0.
        param.Read(ref _angle, 1);
        return base.Parse(param);
    }

    // 瞄准方向转过角度
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // The aim direction is rotated about the z axis by the angle in degrees: 90 turns a
        // rightward aim to upward.
        return Fire(m, _weapon, Quaternion.Euler(0, 0, _angle) * Aim(m)) != null;
    }

    /// <summary>
    /// 子弹ID是武器表的行: 子弹模型, 子弹速度, 属性给出的每秒伤害为一颗的伤害; 从对象的开火点发出
    /// </summary>
    public static Bullet Fire(MonsterObj m, string id, Vector3 dir)
    {
        TableWeapon w = TableRecordTemplate<TableWeapon, string>.Get(id);
        // An id missing from the weapon table yields no bullet, which callers treat as failure.
        if (w == null) return null;
        AttrData attr = new AttrData(26u);
        // The weapon's attributes are evaluated with the firing object as the source before the
        // damage value is read.
        w.attr.CalcAttr(attr, new AttrParam(m, null));
        return Bullet.Create(w.bullet, m, m.GetFirePos().position, dir, w.bulletSpeed, attr[Attr.HARM_SENOND]);
    }

    // 朝开火目标, 没有时敌人朝主角, 友方朝前
    public static Vector3 Aim(MonsterObj m)
    {
        // The direction is an unnormalised offset whose length is the distance to the target.
        if (m.fireTarget) return m.fireTarget.trans.position - m.trans.position;
        return m.isEnemy ? Player.playerPos - m.trans.position : m.aimDir;
    }

    // 怪物的武器是武器表里与怪物同名的行
    public static Bullet Fire(MonsterObj m)
    {
        Monster monster = m as Monster;
        // Objects that are not a Monster have no weapon row and return null.
        return monster ? Fire(m, monster.table.id, Aim(m)) : null;
    }
}

public class TokenAddHp : TokenObj
{
    Express _hp;

    public override string GetDetail(bool is_name) { return is_name ? "对象加血" : "参数:血量公式"; }

    public override bool Parse(ParseParam param)
    {
        _hp = AttrValue.Read(param.ToString(0));
        return true;
    }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // 不超过血上限
        m.attr.set(Attr.HP, m.attr.get(Attr.HP) + AttrValue.Calc(_hp, e), Attr.HP_MAX);
        return true;
    }
}

public class TokenShowBossHp : TokenObj
{
    public override string GetDetail(bool is_name) { return is_name ? "显示BOSS血条" : "无参"; }

    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        m.isShowBossHp = true;
        return true;
    }
}

public class TokenBatteryNoFire : SKY.Token
{
    protected float _time;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔禁止开火" : "参数:持续时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0);
        return true;
    }

    // 停下炮塔的更新, 到时恢复还在的
    protected override bool Ready(object sender, object e)
    {
        List<Battery> list = new List<Battery>();
        // Only turrets disabled now are remembered, so turrets built during the pause stay
        // enabled, and ones destroyed meanwhile are skipped by the check in the callback.
        Pedestal.ForEach(b => { b.enabled = false; list.Add(b); });
        DelayAction.Exec(_time, () => list.ForEach(b => { if (b) b.enabled = true; }));
        return true;
    }
}

public class TokenBatteryNoHarm : TokenBatteryNoFire
{
    public override string GetDetail(bool is_name) { return is_name ? "炮塔无伤害" : "参数:持续时间"; }

    // 炮塔加上"炮塔无伤害"状态, 到时去掉
    protected override bool Ready(object sender, object e)
    {
        Pedestal.ForEach(b => {
            // A removal after _time is scheduled only for a state that StateAdd actually returns;
            // _time comes from the inherited Parse.
            State s = b.StateAdd("炮塔无伤害", new AttrParam(b, null));
            if (s != null) DelayAction.Exec(_time, s.PopSelf);
        });
        return true;
    }
}

public class TokenExecScrip : SKY.Token
{
    TokenBase _script;

    public override string GetDetail(bool is_name) { return is_name ? "执行脚本" : "参数:脚本"; }

    public override bool Parse(ParseParam param)
    {
        _script = TokenGame.I().Parse(param.ToString(0));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // Succeeds only if a script was parsed and its Exec returned a token.
        return _script != null && _script.Exec(sender, e) != null;
    }
}

public class TokenBatteryEffect : SKY.Token
{
    string _effect;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔特效" : "参数:特效ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _effect, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // Each turret plays the effect once; the sender and argument are ignored.
        Pedestal.ForEach(b => b.EffectOnce(_effect));
        return true;
    }
}

public class TokenFireLoop : TokenObj
{
    float _space;
    int _count;

    public override string GetDetail(bool is_name) { return is_name ? "循环开火" : "参数:开火间隔,开火次数"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _space, 0);
        param.Read(ref _count, 1, 1);
        return true;
    }

    // 对象用自己的武器隔一段时间开一次火
    protected override bool Ready(MonsterObj m, AttrParam e)
    {
        // timeNext starts at 0, so the first shot fires on the first frame.
        float space = _space, timeNext = 0;
        int count = _count;
        TokenEvery.Run(() => {
            if (!m || m.isDied) return false;
            if (m.runTime.time < timeNext) return true;
            TokenBullet.Fire(m);
            timeNext = m.runTime.time + space;
            // The pre-decrement counts shots: count 3 fires three times, and a count of 0 or less
            // still fires once before the check ends the loop.
            return --count > 0;
        });
        return true;
    }
}
