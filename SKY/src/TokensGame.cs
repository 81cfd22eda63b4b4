/*
 * Game-wide tokens that spawn, move, hurt, buff and script monsters, batteries and the boss.
 * TokenGameTool turns a token's sender into a position or a fighter and builds the AttrParam for
 * states, and its ForRange picks live monsters near a point. One-shot tokens act entirely in
 * Ready. The TokenTime subclasses set timers in Ready, then advance in Update against
 * GameTask.runTime.time until they call PopSelf. Boss tokens read GameTask.boss on each call and
 * run nested tokens with the boss as sender and GameTask.tokenInstance as the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// What the game tokens act on: the sender's place and fighter, and the AttrParam a state gets
public static class TokenGameTool
{
    /// <summary>
    /// A GameObject sender is tested first, then any Component; anything else, null included, maps
    /// to the origin.
    /// </summary>
    public static Vector3 Pos(object sender)
    {
        GameObject t = sender as GameObject;
        Component c = sender as Component;
        return t ? t.transform.position : c ? c.transform.position : Vector3.zero;
    }

    // a bullet stands for its shooter
    public static MonsterObj Obj(object sender)
    {
        GameObject t = sender as GameObject;
        Bullet b = sender as Bullet;
        // A GameObject is asked for its MonsterObj component and a Bullet yields its owner. Other
        // senders are cast directly, so an unrelated type gives null.
        return t ? t.GetComponent<MonsterObj>() : b ? b.owner : sender as MonsterObj;
    }

    // the state's self is its target, the attacker the sender, the level the event's
    public static AttrParam Param(MonsterObj self, object sender, object e)
    {
        AttrParam p = e as AttrParam;
        // Only an AttrParam event carries its level across; any other event, null included, gives
        // level 0.
        return new AttrParam(self, Obj(sender), p != null ? p.level : 0);
    }

    // monsters in range of pos, or every monster when range <= 0
    public static void ForRange(Vector3 pos, float range, Action<MonsterObj> act)
    {
        Scene.ForEach(true, m => {
            // Null and dead monsters are skipped, and distance is measured in 2D, so depth does
            // not count: with range 3, a monster 2.5 units away is hit and one 3.5 away is not.
            if (m != null && !m.isDied && (range <= 0 || SKY.Maths.Distance2D(m.trans.position, pos) <= range)) act(m);
        });
    }
}

public class TokenRangeState : SKY.Token
{
    protected string _state;
    protected float _range;

    public override string GetDetail(bool is_name) { return is_name ? "范围加状态" : "参数:状态ID,范围"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _state, 0);
        // A range of 0 or below reaches every live monster through ForRange.
        param.Read(ref _range, 1, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // Each target gets its own AttrParam, with itself as self and the sender's fighter as
        // attacker.
        TokenGameTool.ForRange(TokenGameTool.Pos(sender), _range, m => m.StateAdd(_state, TokenGameTool.Param(m, sender, e)));
        return true;
    }
}

public class TokenBomb : SKY.Token
{
    Express _harm;
    float _range;

    public override string GetDetail(bool is_name) { return is_name ? "炸弹" : "参数:伤害公式,[范围,默认:全屏]"; }

    public override bool Parse(ParseParam param)
    {
        _harm = AttrValue.Read(param.ToString(0));
        // A range of 0 or below switches Ready to the full-field blast centred at the origin.
        param.Read(ref _range, 1, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // A non-AttrParam event passes null to the formula.
        float power = (float)AttrValue.Calc(_harm, e as AttrParam);
        // 全屏: a sphere over the whole field
        if (_range <= 0) Scene.I().Bomb(Vector3.zero, 1000, power, Define.BULLET_HIT_EFFECT, Define.layerEnemy);
        else Scene.I().Bomb(TokenGameTool.Pos(sender), _range, power, Define.BULLET_HIT_EFFECT, Define.layerEnemy);
        return true;
    }
}

// Pulls every monster toward the sender, hurting each by the formula a second, for the time
public class TokenBlackHole : SKY.TokenTime
{
    float _time;
    float _force;
    Express _harm;
    Vector3 _pos;
    float _power;
    float _timeLast;
    float _timeOver;

    public override string GetDetail(bool is_name) { return is_name ? "黑洞" : "参数:持续时间,吸力,伤害公式"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0, 0);
        param.Read(ref _force, 1, 0);
        _harm = AttrValue.Read(param.ToString(2));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // Centre and damage are fixed here. Monsters that appear later are still pulled, because
        // Update scans the whole field each frame.
        _pos = TokenGameTool.Pos(sender);
        _power = (float)AttrValue.Calc(_harm, e as AttrParam);
        _timeLast = GameTask.runTime.time;
        _timeOver = _timeLast + _time;
        return true;
    }

    protected override void Update()
    {
        // dt is the time since the last Update, or since Ready, so pull and damage scale with
        // frame time.
        float dt = GameTask.runTime.time - _timeLast;
        _timeLast = GameTask.runTime.time;
        TokenGameTool.ForRange(_pos, 0, m => {
            Vector3 to = new Vector3(_pos.x, _pos.y, m.trans.position.z);
            // The Lerp fraction is force*dt over the distance, which moves each monster force*dt
            // units straight in: force 5, dt 0.02 and distance 2 give 0.05, a 0.1 step. When a
            // monster is closer than one step, the fraction passes 1, Vector3.Lerp clamps it and
            // the monster lands on the centre. The 0.01 floor keeps a monster already at the
            // centre from dividing by zero.
            m.trans.position = Vector3.Lerp(m.trans.position, to, _force * dt / Mathf.Max(Vector3.Distance(m.trans.position, to), 0.01f));
            // Damage is power per second times dt, so power 50 over a 0.02 s frame deals 1.
            m.OnHit(null, _power * dt);
        });
        // The token ends on the first Update at or after the end time, so the last frame may run
        // slightly past it.
        if (_timeLast >= _timeOver) PopSelf();
    }
}

public class TokenAllState : SKY.Token
{
    string _state;

    public override string GetDetail(bool is_name) { return is_name ? "全体加状态" : "参数:状态ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _state, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        Scene.ForEach(true, m => m.StateAdd(_state, TokenGameTool.Param(m, sender, e)));
        return true;
    }
}

// Heals every battery, up to its full HP
public class TokenAllHP : SKY.Token
{
    Express _hp;

    public override string GetDetail(bool is_name) { return is_name ? "全体加血" : "参数:血量公式"; }

    public override bool Parse(ParseParam param)
    {
        _hp = AttrValue.Read(param.ToString(0));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // The formula is computed once, and the same amount goes to each battery.
        double hp = AttrValue.Calc(_hp, e as AttrParam);
        Pedestal.ForEach(b => {
            // Clamped at HP_MAX: 80 HP with a max of 100, healed by 50, ends at 100.
            b.attr.set(Attr.HP, Math.Min(b.attr.get(Attr.HP) + hp, b.attr.get(Attr.HP_MAX)));
            b.RefreshHpUI();
        });
        return true;
    }
}

// Every battery goes up the given number of levels, free
public class TokenBatteryStar : SKY.Token
{
    int _star;

    public override string GetDetail(bool is_name) { return is_name ? "炮塔加星" : "参数:星数"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _star, 0, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        Pedestal.ForEachPedstal(p => {
            // p.battery is read again on each pass, and the isEmpty check stops the loop if the
            // pedestal has no battery.
            for (int i = 0; i < _star && !p.isEmpty; i++) {
                TableBattery next = TableRecordTemplate<TableBattery, string>.Get(p.battery.table.levelUpNext ?? "");
                // Stops early when the current level has no next record or creating it fails, so a
                // battery near the top gains fewer levels.
                if (next == null || next.Create(p, 0d) == null) break;
            }
        });
        return true;
    }
}

// Monsters at the top of random lanes, each heading for a random battery or the player
public class TokenCreateTeamRandTarget : SKY.Token
{
    DropList _monster;
    Express _count;
    float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "创建随机目标队列" : "参数:怪物掉落,数量,速度"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        param.Read(ref _speed, 2, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // The count formula is cast to int, so 3.9 gives 3 monsters.
        int count = (int)AttrValue.Calc(_count);
        for (int i = 0; i < count; i++) {
            // Each monster gets its own random lane, placed by Define.posMonsterBirth, and its own
            // target from Pedestal.Find. It heads straight for the target's position as it stood
            // at spawn time.
            Monster m = TableMonster.Create(_monster.CalcOne(), Define.posMonsterBirth((RunWay)Maths.Rand(0, (int)RunWay.Max)), true);
            MonsterObj target = Pedestal.Find();
            if (m != null) m.SwitchAction(new ActionMoveTarget(m, target.trans.position, _speed));
        }
        return true;
    }
}

// Monsters one by one from the middle lanes outward, so that falling they make a bow
public class TokenCreateBowTeam : SKY.TokenTime
{
    /// <summary>
    /// Lane indexes into Pedestal.BATTERY_X, which needs at least six entries.
    /// </summary>
    static readonly int[] BOW = { 2, 3, 1, 4, 0, 5 };
    DropList _monster;
    Express _count;
    float _space;
    int _num;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "创建弓形队列" : "参数:怪物掉落,数量,间隔时间"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        param.Read(ref _space, 2, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // Ready reports failure when the count is 0 or below. _timeNext is set to now, so the
        // first monster appears on the first Update.
        _num = (int)AttrValue.Calc(_count);
        _timeNext = GameTask.runTime.time;
        return _num > 0;
    }

    protected override void Update()
    {
        if (GameTask.runTime.time < _timeNext) return;
        _num--;
        // _num counts down before indexing, so lanes are taken from the end of BOW: with count 6
        // the order is 5, 0, 4, 1, 3, 2, and a count above 6 wraps by the modulo. Monsters appear
        // at height 10.
        TableMonster.Create(_monster.CalcOne(), new Vector3(Pedestal.BATTERY_X[BOW[_num % BOW.Length]], 10), true);
        _timeNext = GameTask.runTime.time + _space;
        if (_num <= 0) PopSelf();
    }
}

// A team of the team table: the script makes each of its members, one every space seconds
public class TokenCreateTeamScript : SKY.TokenTime
{
    string _team;
    TokenBase _script;
    object _sender;
    object _e;
    TableTeam _table;
    int _num;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "创建脚本队列" : "参数:队列ID,脚本"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _team, 0, "");
        // The parameters from index 1 on are rejoined with commas and parsed as one script, so the
        // script can hold commas of its own.
        _script = TokenGame.I().Parse(string.Join(",", param.ToArray(1)));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _table = TableRecordTemplate<TableTeam, string>.Get(_team);
        if (_table == null || _script == null) return false;
        // Sender and event are kept, so every later run of the script sees the same ones.
        _sender = sender;
        _e = e;
        // The count and interval come from the team record: count 3 and space 0.5 run the script
        // at start, after 0.5 s and after 1 s. A count of 0 or below still runs it once.
        _num = _table.count;
        _timeNext = GameTask.runTime.time;
        return true;
    }

    protected override void Update()
    {
        if (GameTask.runTime.time < _timeNext) return;
        _timeNext = GameTask.runTime.time + _table.space;
        _script.Exec(_sender, _e);
        if (--_num <= 0) PopSelf();
    }
}

public class TokenCreateMonster : SKY.Token
{
    string _monster;
    DropList _box;

    public override string GetDetail(bool is_name) { return is_name ? "创建单个怪物" : "参数:怪物ID,出生地掉落"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _monster, 0, "");
        _box = DropList.Parse(param.ToString(1), 0, true);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // The spawn place is one draw from the drop list, resolved by GameTask.GetCreatePos.
        return TableMonster.Create(_monster, GameTask.GetCreatePos(_box.CalcOne()), true) != null;
    }
}

// A formation from the top middle, moving to a random battery or the player
public class TokenCreatePhalanxRandTarget : SKY.Token
{
    DropList _phalanx;
    float _speed;

    public override string GetDetail(bool is_name) { return is_name ? "创建随机目标阵形" : "参数:阵形掉落,速度"; }

    public override bool Parse(ParseParam param)
    {
        _phalanx = DropList.Parse(param.ToString(0), 0, true);
        param.Read(ref _speed, 1, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // The formation starts at the GameTask.GetCreatePos position named by the string and heads
        // for the battery or player chosen by Pedestal.Find.
        Phalanx p = TablePhalanx.Create(_phalanx.CalcOne(), GameTask.GetCreatePos("顶正中"));
        if (p == null) return false;
        p.SwitchAction(new ActionMoveTarget(p, Pedestal.Find().trans.position, _speed), true);
        return true;
    }
}

// The boss switches to the action, written as an action token
public class TokenBossAction : SKY.Token
{
    string _action;

    public override string GetDetail(bool is_name) { return is_name ? "BOSS动作" : "参数:动作"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _action, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // The action text is parsed anew on each call, so the boss gets a fresh action object; a
        // token that is not an ActionBase fails the call.
        ActionBase action = TokenGame.I().Parse(_action) as ActionBase;
        if (!GameTask.boss || action == null) return false;
        GameTask.boss.SwitchAction(action);
        return true;
    }
}

// Runs the command with the boss as its sender
public class TokenBossExec : SKY.Token
{
    TokenBase _token;

    public override string GetDetail(bool is_name) { return is_name ? "BOSS执行" : "参数:指令"; }

    public override bool Parse(ParseParam param)
    {
        _token = TokenGame.I().Parse(string.Join(",", param.ToArray(0)));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        if (_token == null || !GameTask.boss || GameTask.boss.isDied) return false;
        // Passing the boss's GameObject as sender makes TokenGameTool.Pos and Obj resolve to the
        // boss, and the AttrParam makes the boss the self.
        _token.Exec(GameTask.boss.gameObject, new AttrParam(GameTask.boss, null), GameTask.tokenInstance);
        return true;
    }
}

// Runs the script on the boss every interval while the boss lives
public class TokenBossTimeScript : SKY.TokenTime
{
    float _space;
    TokenBase _token;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "BOSS定时脚本" : "参数:间隔时间,脚本"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _space, 0, 1);
        _token = TokenGame.I().Parse(string.Join(",", param.ToArray(1)));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // The first run comes one interval after Ready. Ready fails when the script did not parse
        // or there is no boss.
        _timeNext = GameTask.runTime.time + _space;
        return _token != null && GameTask.boss;
    }

    protected override void Update()
    {
        // The token ends as soon as the boss is gone or dead, whether or not a run is due.
        if (!GameTask.boss || GameTask.boss.isDied) {
            PopSelf();
            return;
        }
        if (GameTask.runTime.time < _timeNext) return;
        // The next time is set from now, so a long frame delays later runs rather than bunching
        // them.
        _timeNext = GameTask.runTime.time + _space;
        _token.Exec(GameTask.boss.gameObject, new AttrParam(GameTask.boss, null), GameTask.tokenInstance);
    }
}

// The card's token acts, as when the player plays it
public class TokenUseCard : SKY.Token
{
    string _card;

    public override string GetDetail(bool is_name) { return is_name ? "使用卡牌" : "参数:卡牌ID"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _card, 0, "");
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        TableCard card = TableRecordTemplate<TableCard, string>.Get(_card);
        if (card == null || card.token == null) return false;
        // The card sound plays before the card's token runs, even when that token then fails.
        Sound.I().PlaySound(Define.USE_CARD_SOUND, null);
        return card.token.Exec(sender, e, GameTask.tokenInstance) != null;
    }
}

// The boss's AI becomes the script
public class TokenBossActionScript : SKY.Token
{
    string _script;

    public override string GetDetail(bool is_name) { return is_name ? "BOSS动作脚本" : "参数:脚本"; }

    public override bool Parse(ParseParam param)
    {
        // All parameters are rejoined with commas into the script text for AiScript.
        _script = string.Join(",", param.ToArray(0));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        if (!GameTask.boss || GameTask.boss.isDied) return false;
        // The new AiScript replaces whatever AI the boss had.
        GameTask.boss.ai = new AiScript(_script);
        return true;
    }
}

// Monsters fall from the boss, spread around it
public class TokenBossFallMonster : SKY.Token
{
    DropList _monster;
    Express _count;

    public override string GetDetail(bool is_name) { return is_name ? "BOSS落怪" : "参数:怪物掉落,数量"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        if (!GameTask.boss) return false;
        // The position is read once, so every monster falls from where the boss stands now, spread
        // only along x by up to 2 units.
        Vector3 pos = GameTask.boss.trans.position;
        int count = (int)AttrValue.Calc(_count);
        for (int i = 0; i < count; i++) {
            TableMonster.Create(_monster.CalcOne(), pos + new Vector3(Maths.Rand(-2f, 2f), 0, 0), true);
        }
        return true;
    }
}

public class TokenDelMonster : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "删除怪物" : "无参"; }

    protected override bool Ready(object sender, object e)
    {
        Scene.I().ClearMonster();
        return true;
    }
}

public class TokenDelPhalanx : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "删除阵形" : "无参"; }

    protected override bool Ready(object sender, object e)
    {
        // Only Phalanx components under Scene.teamRoot are destroyed.
        foreach (Phalanx p in Scene.teamRoot.GetComponentsInChildren<Phalanx>()) GameObject.Destroy(p.gameObject);
        return true;
    }
}

// Draws one script of the drop list and runs it as this token would
public class TokenDropFunc : SKY.Token
{
    DropList _drop;

    public override string GetDetail(bool is_name) { return is_name ? "掉落函数" : "参数:掉落公式"; }

    public override bool Parse(ParseParam param)
    {
        // All parameters form one drop formula, and each entry it can yield is a whole token
        // script.
        _drop = DropList.Parse(string.Join(",", param.ToArray(0)), 0, true);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        // A fresh draw and parse happen on every call, and the drawn token runs with this call's
        // sender and event.
        TokenBase t = TokenGame.I().Parse(_drop.CalcOne());
        return t != null && t.Exec(sender, e, GameTask.tokenInstance) != null;
    }
}

// The sender's AI stops and the sender stands still for the time; then the AI starts again
public class TokenAiSleep : SKY.Token
{
    float _time;

    public override string GetDetail(bool is_name) { return is_name ? "AI休眠" : "参数:休眠时间"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _time, 0, 0);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenGameTool.Obj(sender);
        if (m == null || m.ai == null) return false;
        // The AI is held in the closure so it can be put back after the delay.
        AiBase ai = m.ai;
        m.ai = null;
        // Clearing the action as well stops the current move, so the monster stands still.
        m.SwitchAction(null);
        DelayAction.Exec(_time, () => {
            // The AI is restored only if the monster still exists and is alive; an AI set on it
            // during the sleep is overwritten by the saved one.
            if (m && !m.isDied) m.ai = ai;
        });
        return true;
    }
}
