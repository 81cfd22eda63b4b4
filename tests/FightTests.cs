using System;
using System.Collections.Generic;
using SKY;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// an action for the AI's script: it notes its number and ends on its first update
public class TestStep : ActionBase
{
    public static List<int> done = new List<int>();
    int _n;
    public override string GetDetail(bool is_name) { return is_name ? "测试一步" : "参数:号"; }
    public override bool Parse(ParseParam param) { param.Read(ref _n, 0); return true; }
    public override void Update() { done.Add(_n); _isRun = false; }
}

// the fight as the game runs it: the stages, the player's turret, the monsters' rules, the scene's helpers, Define
public class FightTests
{
    const float FRAME = GameWorld.FRAME;
    static void Run(float s) { GameWorld.Run(s); }

    static void Until(Func<bool> done, float most = 30)
    {
        for (float t = 0; t < most && !done(); t += FRAME) Run(FRAME);
        Assert.True(done());
    }

    // a new game whose stage is then stopped: the turret alone with the monsters a test makes
    static void Fight()
    {
        GameWorld.Start();
        Player.I().NewPlayer();
        Run(3);
        Scene.I().Clear();
        Run(FRAME);
    }

    static Monster Make(string id, float x, float y, bool isEnemy = true)
    {
        return TableMonster.Create(id, new Vector3(x, y, 0), isEnemy);
    }

    static GameObject Fight(string name) { return NGuiForm.FindForm("Fight").Find(name).gameObject; }

    [Fact]
    public void StagesRunFromTitleThroughWaveReportsToTheBossAndLoop()
    {
        GameWorld.Start();
        Player.I().NewPlayer();
        Until(() => GameTask.tableId == 1 && Fight("title").activeSelf);
        // after the title the create token spawns at 顶正中 and the monster walks down its lane
        Until(() => Scene.monsterRoot.childCount > 0);
        Transform m = Scene.monsterRoot.GetChild(0);
        Assert.InRange(m.position.x, -0.5f, 0.5f);
        float y = m.position.y, t = GameTask.runTime.time;
        Run(0.5f);
        Assert.Equal(2 * (GameTask.runTime.time - t), y - m.position.y, 2);
        // its monsters gone: the wave report, then stage 2, which ends when its time is up
        Until(() => UIFightWave.I().isShow);
        Until(() => GameTask.tableId == 2 && Scene.monsterRoot.childCount > 0);
        Monster held = Scene.monsterRoot.GetChild(0).GetComponent<Monster>();
        held.ResetAttr(Attr.HP, 1e5);
        held.ResetAttr(Attr.MOVE_SCALE, 0);
        Run(11);
        Assert.Equal(2u, GameTask.tableId);
        Until(() => GameTask.tableId == 3);
        Scene.I().ClearMonster();
        held.OnHit(null, 1e6f);
        // the boss at 顶正中 with its script, firing held for TASK_ALLOW_FIRE_TIME
        Until(() => GameTask.boss != null);
        Monster boss = GameTask.boss;
        Assert.InRange(boss.trans.position.x, -0.5f, 0.5f);
        Assert.IsType<ActionMovePoint>(boss.action);
        Assert.Same(((AiScript)boss.ai).script, GameTask.bossScript);
        Assert.False(GameTask.allowFire);
        Run(Define.TASK_ALLOW_FIRE_TIME + 0.2f);
        Assert.True(GameTask.allowFire);
        // the order tokens take turns: a monster at 顶左, then one at 顶右
        var sides = new HashSet<int>();
        Until(() => { foreach (Monster o in Scene.monsterRoot.GetComponentsInChildren<Monster>()) if (o != boss) sides.Add(Math.Sign(o.trans.position.x)); return sides.Count == 2; });
        // the boss dies: OnBossDie, the close-up stops time, then the loop goes back to stage 2
        boss.OnHit(null, 1e6f);
        Assert.False(GameTask.hasBoss);
        Assert.False(GameTask.allowFire);
        Assert.Equal(0, Time.timeScale);
        Run(1.2f);
        Assert.Equal(1, Time.timeScale);
        Until(() => GameTask.tableId == (uint)TableTask.LOOP_TASK_ID.y);
    }

    [Fact]
    public void TurretAimsAtTheNearestMonsterAboveShootsItDeadAndAHeldTouchAims()
    {
        Fight();
        Monster far = Make("小怪", -3, 6), near = Make("小怪", 3, 5), below = Make("小怪", 4, -8.5f);
        near.ResetAttr(Attr.MOVE_SCALE, 0);
        far.ResetAttr(Attr.MOVE_SCALE, 0);
        below.SwitchAction(null);
        Run(1);
        Assert.True(Player.I().aimDir.x > 0.1f);
        Until(() => !near, 5);
        Until(() => !far, 5);
        Host.mousePosition = Scene.fightCamera.WorldToScreenPoint(new Vector3(-5, 3, 0));
        Host.mouseButtons[0] = true;
        Run(0.5f);
        Host.mouseButtons[0] = false;
        Assert.True(Player.I().aimDir.x < -0.3f);
    }

    [Fact]
    public void AMonsterOnThePlatformCostsOneHpAndFlashesAtZeroHpGreyAndRevive()
    {
        Fight();
        int hp = Player.I().hp;
        Monster m = Make("小怪", 4, -9.6f);
        Run(2 * FRAME);
        Assert.True(!m);
        Assert.Equal(hp - 1, Player.I().hp);
        Assert.True(Fight("hitFlash").activeSelf);
        for (int i = 1; i < hp; i++) Make("小怪", 4, -9.6f);
        Run(2 * FRAME);
        Assert.True(Player.I().isDied);
        Assert.True(Scene.fightCamera.GetComponent<Grayscale>().enabled);
        Assert.True(NGuiForm.FindForm("Relive").isShow);
        UIRelive.I().Hide();
        App.isPause = false;
    }

    [Fact]
    public void IdleResumesWhenAnActionEndsAndAnAiScriptTakesTurns()
    {
        Fight();
        Monster m = Make("小怪", -4, 8, false);
        ActionBase idle = m.action;
        m.SwitchAction(new ActionMoveTarget(m, new Vector3(-3, 8, 0), 10));
        Run(0.3f);
        Assert.Equal(-3, m.trans.position.x, 3);
        Assert.Same(idle, m.action);
        TokenGame.I().Regedit(new TestStep(), "测试");
        TestStep.done.Clear();
        m.ai = new AiScript("测试一步(1);脚本结束;测试一步(2)");
        Run(4 * FRAME);
        Assert.Equal(new[] { 1, 2, 1 }, TestStep.done.GetRange(0, 3));
    }

    [Fact]
    public void CollisionsGoByTagAndColliderTypeBulletsSkipEachOtherAndTheField()
    {
        Fight();
        int hp = Player.I().hp;
        Monster action = Make("小怪", 4, -9.6f), none = Make("小怪", -4, -9.6f);
        action.colliderType = MonsterObj.ColliderType.Action;
        none.colliderType = MonsterObj.ColliderType.None;
        Run(2 * FRAME);
        Assert.True(action && none);
        Assert.Equal(hp - 1, Player.I().hp);
        // two monster bullets on each other stay; a player's bullet on a monster above the field does nothing
        Bullet a = Bullet.Create("model/bullet", none, new Vector3(-4, 0, 0), Vector3.up, 0, 1);
        Bullet b = Bullet.Create("model/bullet", none, new Vector3(-4, 0, 0), Vector3.up, 0, 1);
        Monster high = Make("小怪", 4, 10.8f);
        high.SwitchAction(null);
        Bullet c = Bullet.Create("model/bullet", Player.I(), new Vector3(4, 10.8f, 0), Vector3.up, 0, 1);
        double full = high.attr.get(Attr.HP);
        Run(2 * FRAME);
        Assert.True(a && b && c);
        Assert.Equal(full, high.attr.get(Attr.HP));
        high.trans.position = new Vector3(4, 9, 0);
        Run(FRAME);
        c.transform.position = new Vector3(4, 9, 0);
        Run(2 * FRAME);
        Assert.True(!c);
        Assert.Equal(full - 1, high.attr.get(Attr.HP));
    }

    [Fact]
    public void StatesAreAddedReplacedExpelledAndExpireWithHpKept()
    {
        Fight();
        Monster m = Make("小怪", 0, 0, false);
        m.SwitchAction(null);
        m.attr.set(Attr.HP, 4);
        State slow = m.StateAdd("减速", new AttrParam(m, null));
        Assert.Equal(0.5f, m.attr[Attr.MOVE_SCALE]);
        Run(1.5f);
        Assert.Null(m.StateAdd("减速", new AttrParam(m, null)));
        m.StateAdd("狂暴", new AttrParam(m, null));
        Assert.Equal(0.75f, m.attr[Attr.MOVE_SCALE]);
        m.StateExpel(Define.STATE_TYPE_WAVE);
        Run(FRAME);
        Assert.Equal(0.5f, m.attr[Attr.MOVE_SCALE]);
        Run(1);
        Assert.Same(slow, m.StateFind(slow.table));
        Run(1.2f);
        Assert.Null(m.StateFind(slow.table));
        Assert.Equal(1, m.attr[Attr.MOVE_SCALE]);
        Assert.Equal(4, m.attr[Attr.HP]);
    }
}
