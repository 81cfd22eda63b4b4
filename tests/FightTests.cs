/*
 * Drives the running game through GameWorld.Run in fixed FRAME steps and checks the fight end to
 * end with xUnit facts: the stage sequence, the turret's aim and fire, platform hits and the
 * revive pause, collisions, states, AI scripts, the scene's finders and camera, and Define's
 * numbers. Most facts first call Fight(), so the turret faces only the monsters the fact makes
 * with Make. Until advances time a frame at a time until a condition holds or a time limit passes,
 * then asserts it, so a missed condition fails instead of hanging. Facts share static state
 * (Player.I(), Scene, GameTask, Time.timeScale, App.isPause, TestStep.done), so a fact that pauses
 * the game undoes the pause before it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SKY;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// an action for the AI's script: it notes its number and ends on its first update
public class TestStep : ActionBase
{
    /// <summary>
    /// Static and shared by every TestStep; the script fact clears it first, then reads the numbers
    /// in the order the steps ran.
    /// </summary>
    public static List<int> done = new List<int>();
    /// <summary>
    /// Set by Parse through param.Read, and recorded by Update.
    /// </summary>
    int _n;
    public override string GetDetail(bool is_name) { return is_name ? "测试一步" : "参数:号"; }
    public override bool Parse(ParseParam param) { param.Read(ref _n, 0); return true; }
    /// <summary>
    /// Clearing _isRun on the first update ends the step at once, so each turn of a step adds
    /// exactly one entry to done.
    /// </summary>
    public override void Update() { done.Add(_n); _isRun = false; }
}

// the fight as the game runs it: the stages, the player's turret, the monsters' rules, the scene's helpers, Define
public class FightTests
{
    const float FRAME = GameWorld.FRAME;
    static void Run(float s) { GameWorld.Run(s); }

    /// <summary>
    /// Checks done before each step and stops after at most `most` seconds of game time (30 by
    /// default); the closing assert turns a timeout into a failure.
    /// </summary>
    static void Until(Func<bool> done, float most = 30)
    {
        for (float t = 0; t < most && !done(); t += FRAME) Run(FRAME);
        Assert.True(done());
    }

    // a new game whose stage is then stopped: the turret alone with the monsters a test makes
    static void Fight()
    {
        GameWorld.Start();
        // the last fight left first, as the report does (a dead player stands the game still)
        if (Player.I().isFight) Player.I().ShowMain();
        // Time runs between leaving the old fight and NewPlayer, then for 3 s after it, before
        // Scene.I().Clear() removes what the stage made.
        Run(0.2f);
        Player.I().NewPlayer();
        Run(3);
        Scene.I().Clear();
        // Firing is switched on by hand, as a stage can hold it off.
        GameTask.allowFire = true;
        // One frame lets the clear finish: the scene fact shows Clear's removals are seen only
        // after a frame.
        Run(FRAME);
    }

    static Monster Make(string id, float x, float y, bool isEnemy = true)
    {
        // isEnemy false makes the monster the player's side, as used for 友军 and the script fact.
        return TableMonster.Create(id, new Vector3(x, y, 0), isEnemy);
    }

    /// <summary>
    /// Looks up a child of the "Fight" form by name; overloads the Fight() that sets up a fight.
    /// </summary>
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
        // The drop in y is checked against twice the growth of GameTask.runTime.time, to two
        // decimals: 2 units per second of stage time, measured by stage time and not by the 0.5 s
        // run.
        Assert.Equal(2 * (GameTask.runTime.time - t), y - m.position.y, 2);
        // its monsters gone: the wave report, then stage 2, which ends when its time is up
        Until(() => UIFightWave.I().isShow);
        Until(() => GameTask.tableId == 2 && Scene.monsterRoot.childCount > 0);
        Monster held = Scene.monsterRoot.GetChild(0).GetComponent<Monster>();
        // Huge HP and zero move scale keep this monster alive and in place, so stage 2 can only
        // end by its clock, which the fact expects to run past 11 s.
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
        // TASK_ALLOW_FIRE_TIME is 3 (see the Define fact): 1 s here plus 2.2 s below is 3.2 s,
        // just past it.
        Assert.False(GameTask.allowFire);
        Run(1);
        Assert.DoesNotContain(Scene.bulletRoot.GetComponentsInChildren<Bullet>(), x => x.owner == Player.I());
        Run(Define.TASK_ALLOW_FIRE_TIME - 0.8f);
        Assert.True(GameTask.allowFire);
        // the order tokens take turns: a monster at 顶左, then one at 顶右
        var sides = new HashSet<int>();
        // Records the sign of x for every monster but the boss and passes once two signs are seen.
        Until(() => { foreach (Monster o in Scene.monsterRoot.GetComponentsInChildren<Monster>()) if (o != boss) sides.Add(Math.Sign(o.trans.position.x)); return sides.Count == 2; });
        // the boss dies: OnBossDie, the close-up stops time, the monsters left and their bullets go with it
        Monster[] left = Scene.monsterRoot.GetComponentsInChildren<Monster>();
        boss.OnHit(null, 1e6f);
        Assert.False(GameTask.hasBoss);
        Assert.False(GameTask.allowFire);
        Assert.All(left, o => Assert.True(o.isDied));
        // Time.timeScale is 0 right after the hit and back to 1 after a 1.2 s run; the camera fact
        // shows the same 0.5 s plus 0.7 s close-up.
        Assert.Equal(0, Time.timeScale);
        Run(1.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain(Scene.bulletRoot.GetComponentsInChildren<Bullet>(), x => x.gameObject.layer == Define.layerEnemy);
        // the empty field ends the stage: the report, then the flying stage
        Until(() => UIFightWave.I().isShow);
        Until(() => GameTask.tableId == 4);
    }

    [Fact]
    public void TurretAimsAtTheNearestMonsterAboveShootsItDeadAndAHeldTouchAims()
    {
        Fight();
        // far and near share |x| = 3, but near is one unit lower, so from any point on x = 0 under
        // y = 5 it is nearer; below lies under the field's top and has its action removed so it
        // stays put.
        Monster far = Make("小怪", -3, 6), near = Make("小怪", 3, 5), below = Make("小怪", 4, -8.5f);
        near.ResetAttr(Attr.MOVE_SCALE, 0);
        far.ResetAttr(Attr.MOVE_SCALE, 0);
        below.SwitchAction(null);
        Run(1);
        // An aim with positive x means the turret picked near first.
        Assert.True(Player.I().aimDir.x > 0.1f);
        // A destroyed Unity object compares false, so !near holds once the turret has shot it
        // dead.
        Until(() => !near, 5);
        Until(() => !far, 5);
        // Holding the left button over the world point (-5, 3) must turn the aim to the left, past
        // -0.3.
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
        // a heal (a negative hit) at full hp keeps it there
        Player.I().OnHit(null, -1);
        Assert.Equal(hp, Player.I().hp);
        // y = -9.6 is on the platform: within two frames the monster is gone and the player loses
        // one hp.
        Monster m = Make("小怪", 4, -9.6f);
        Run(2 * FRAME);
        Assert.True(!m);
        Assert.Equal(hp - 1, Player.I().hp);
        Assert.True(Fight("hitFlash").activeSelf);
        // Makes hp - 1 more monsters for the hp - 1 left; with hp = 5, four more bring it to zero.
        for (int i = 1; i < hp; i++) Make("小怪", 4, -9.6f);
        Run(2 * FRAME);
        Assert.True(Player.I().isDied);
        Assert.True(Scene.fightCamera.GetComponent<Grayscale>().enabled);
        Assert.True(NGuiForm.FindForm("Relive").isShow);
        // Hiding the revive form and unpausing App leaves the shared game running for later facts.
        UIRelive.I().Hide();
        App.isPause = false;
    }

    [Fact]
    public void TheReviveScreenHoldsTheGamesTimeStageAndMonstersTheAppGoesOn()
    {
        Fight();
        Monster walker = Make("小怪", 0, 5), mover = Make("宝箱怪", 2, 5);
        bool stage = false, app = false;
        Player.I().hp = 1;
        // hp 1 and a hit of 1 kill the player and open the revive screen.
        Player.I().OnHit(null, 1);
        // One delay is bound to GameTask.tokenInstance and one is not; during the revive only the
        // unbound one runs.
        DelayAction.ExecFrame(1, () => stage = true, null, GameTask.tokenInstance);
        DelayAction.ExecFrame(1, () => app = true);
        float t = GameTask.runTime.time;
        Vector3[] at = { walker.trans.position, mover.trans.position };
        Run(1);
        Assert.True(app && !stage);
        Assert.Equal(t, GameTask.runTime.time);
        // Neither monster moves while the revive screen is up, whatever its kind.
        Assert.Equal(at, new[] { walker.trans.position, mover.trans.position });
        UIRelive.I().Hide();
        App.isPause = false;
        // One frame after the hide and unpause, the stage-bound delay runs.
        Run(FRAME);
        Assert.True(stage);
    }

    [Fact]
    public void AFriendsBulletsHurtByItsTablesHarm()
    {
        Fight();
        // Firing off and bullets cleared leave the friend's bullets as the only thing that can
        // hurt the target.
        GameTask.allowFire = false;
        Scene.bulletRoot.gameObject.DelChilds(true);
        Monster target = Make("小怪", 0, 6);
        target.SwitchAction(null);
        Make("友军", 0, 3, false);
        // Until stops on the first frame HP falls under 10, and the fact expects exactly 8 at that
        // moment.
        Until(() => target.attr.get(Attr.HP) < 10, 2);
        Assert.Equal(8, target.attr.get(Attr.HP));
    }

    [Fact]
    public void IdleResumesWhenAnActionEndsAndAnAiScriptTakesTurns()
    {
        Fight();
        Monster m = Make("小怪", -4, 8, false);
        ActionBase idle = m.action;
        // A move of 1 unit at speed 10 needs 0.1 s, so 0.3 s is enough; after it the same idle
        // instance is back.
        m.SwitchAction(new ActionMoveTarget(m, new Vector3(-3, 8, 0), 10));
        Run(0.3f);
        Assert.Equal(-3, m.trans.position.x, 3);
        Assert.Same(idle, m.action);
        // Registering TestStep lets AiScript text call 测试一步 steps.
        TokenGame.I().Regedit(new TestStep(), "测试");
        TestStep.done.Clear();
        m.ai = new AiScript("测试一步(1);测试一步(2)");
        // Four frames run the two-step script round twice, giving 1, 2, 1, 2.
        Run(4 * FRAME);
        // 脚本结束 ends it: sent by a stage's script (the running step ends first), or as its own step
        TokenGame.I().Parse("脚本结束").Exec(m.gameObject);
        Run(3 * FRAME);
        m.ai = new AiScript("测试一步(3);脚本结束;测试一步(4)");
        Run(3 * FRAME);
        // After the loop's two rounds the fact expects one more 1, then 3 and no 4: the second
        // script's 脚本结束 step stops it before step 4.
        Assert.Equal(new[] { 1, 2, 1, 2, 1, 3 }, TestStep.done);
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
        // Neither collider type is destroyed on the platform, and together they cost one hp.
        Assert.True(action && none);
        Assert.Equal(hp - 1, Player.I().hp);
        // two monster bullets on each other stay; a player's bullet on a monster above the field does nothing
        Bullet a = Bullet.Create("model/bullet", none, new Vector3(-4, 0, 0), Vector3.up, 0, 1);
        Bullet b = Bullet.Create("model/bullet", none, new Vector3(-4, 0, 0), Vector3.up, 0, 1);
        // y = 10.8 lies above the field, where the player's bullet leaves the monster's HP
        // unchanged.
        Monster high = Make("小怪", 4, 10.8f);
        high.SwitchAction(null);
        Bullet c = Bullet.Create("model/bullet", Player.I(), new Vector3(4, 10.8f, 0), Vector3.up, 0, 1);
        double full = high.attr.get(Attr.HP);
        Run(2 * FRAME);
        Assert.True(a && b && c);
        Assert.Equal(full, high.attr.get(Attr.HP));
        // Moved to y = 9, inside the field, the same kind of bullet is used up and takes one HP.
        high.trans.position = new Vector3(4, 9, 0);
        Run(FRAME);
        c.transform.position = new Vector3(4, 9, 0);
        Run(2 * FRAME);
        Assert.True(!c);
        Assert.Equal(full - 1, high.attr.get(Attr.HP));
        // the boss (Action, as LoadBoss sets it) on the line: its hit part passes on no hit of its own
        Monster boss = Make("大王", 0, -9.2f);
        boss.colliderType = MonsterObj.ColliderType.Action;
        full = boss.attr.get(Attr.HP);
        Run(2 * FRAME);
        Assert.Equal(full, boss.attr.get(Attr.HP));
    }

    [Fact]
    public void StatesAreAddedReplacedExpelledAndExpireWithHpKept()
    {
        Fight();
        Monster m = Make("小怪", 0, 0, false);
        m.SwitchAction(null);
        m.attr.set(Attr.HP, 4);
        // 减速 halves MOVE_SCALE from 1 to 0.5.
        State slow = m.StateAdd("减速", new AttrParam(m, null));
        Assert.Equal(0.5f, m.attr[Attr.MOVE_SCALE]);
        m.ResetAttr(Attr.HP, 4);
        Run(1.5f);
        // A second 减速 while the first is active returns null.
        Assert.Null(m.StateAdd("减速", new AttrParam(m, null)));
        m.StateAdd("狂暴", new AttrParam(m, null));
        Assert.Equal(0.75f, m.attr[Attr.MOVE_SCALE]);
        // Expelling the wave state type removes 狂暴 and leaves 减速, so the scale falls back to 0.5.
        m.StateExpel(Define.STATE_TYPE_WAVE);
        Run(FRAME);
        Assert.Equal(0.5f, m.attr[Attr.MOVE_SCALE]);
        Run(1);
        // About 2.5 s after it was added the slow is still there; by about 3.7 s it is gone, the
        // scale is 1 and HP is still 4.
        Assert.Same(slow, m.StateFind(slow.table));
        Run(1.2f);
        Assert.Null(m.StateFind(slow.table));
        Assert.Equal(1, m.attr[Attr.MOVE_SCALE]);
        Assert.Equal(4, m.attr[Attr.HP]);
    }

    [Fact]
    public void SceneFindsBombsClearsGreysAndMovesTheCamera()
    {
        Fight();
        Monster a = Make("小怪", -2, 2), b = Make("小怪", 2, 6), c = Make("小怪", 2.5f, 4);
        foreach (Monster m in new[] { a, b, c }) m.SwitchAction(null);
        GameTask.boss = c;
        Vector3 o = Vector3.zero;
        // Distances from o: a 2.83, c 4.72, b 6.32, so a is nearest for both radii, and c once a
        // is excluded.
        Assert.Same(a, Scene.I().Find(o, 1));
        Assert.Same(a, Scene.I().Find(o, 0));
        Assert.Same(c, Scene.I().FindNearest(o, -1000, a));
        Assert.Same(c, Scene.I().FindXLow(new Vector3(2, 0, 0)));
        // Of the three only b lies farther than 5 from o, and it is the one returned.
        Assert.Same(b, Scene.I().FindRand(o, 5));
        var list = new List<Transform>();
        Scene.I().FindArray(list);
        // a, c, b is both the order of their distances from o and the order of their heights.
        Assert.Equal(new[] { a.trans, c.trans, b.trans }, list);
        var array = new FindMonsterArray();
        array.CreateList();
        Assert.Equal(new[] { a, c, b }, new[] { array.FindNext(), array.FindNext(), array.FindNext() });
        Player.I().attr.set(Attr.HP, 1);
        Assert.Same(Player.I(), Scene.I().FindCureFriend(o));
        double hp = a.attr.get(Attr.HP);
        Scene.I().Bomb(a.trans.position, 0.5f, 3, "", Define.layerEnemy);
        Assert.Equal(1, Scene.I().Bomb(c, 0.5f, 5, "", "", Define.layerEnemy));
        Scene.I().RectBomb(b, 1, 1, 4, "", "");
        // The expected drops of 3, 1 and 4 assume all three started with the same HP.
        Assert.Equal(new[] { hp - 3, hp - 1, hp - 4 }, new[] { a, c, b }.Select(m => m.attr.get(Attr.HP)));
        Bullet mine = Bullet.Create("model/bullet", Player.I(), o, Vector3.up, 0, 1), theirs = Bullet.Create("model/bullet", a, o, Vector3.up, 0, 1);
        Scene.I().ClearBullet();
        Scene.I().ClearMonster();
        Run(FRAME);
        // ClearBullet took the monster's bullet but not the player's; ClearMonster took a and b
        // but not c, which is GameTask.boss.
        Assert.True(mine && !theirs && !a && !b && c);
        Scene.I().Clear();
        Run(FRAME);
        Assert.True(Scene.monsterRoot.childCount == 0 && !mine);
        // Two shows and one hide leave the grey on; only the second hide turns it off, so calls
        // are counted.
        Scene.ShowGray(true);
        Scene.ShowGray(true);
        Scene.ShowGray(false);
        Assert.True(Scene.grayObj.activeSelf);
        Scene.ShowGray(false);
        Assert.False(Scene.grayObj.activeSelf);
        // the shake comes back; the close-up stops time, zooms to 6 and back to 10; the restore undoes a zoom
        Transform cam = Scene.fightCamera.transform;
        Vector3 home = cam.position;
        Scene.I().CameraSnake();
        Run(0.3f);
        Assert.NotEqual(home, cam.position);
        Run(0.6f);
        Assert.Equal(home, cam.position);
        // For 0.5 s time stops, the camera sits on the point with its own z, and the size is 6; by
        // 1.2 s it is back to 1 and 10.
        Scene.I().CameraNear(new Vector3(2, 3, 0));
        Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(2, 3, home.z), cam.position);
        Assert.Equal(6, Scene.fightCamera.orthographicSize);
        Run(0.7f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, Scene.fightCamera.orthographicSize);
        // RestoreCamera brings a size of 4 back to 10 within 0.4 s.
        Scene.fightCamera.orthographicSize = 4;
        Scene.I().RestoreCamera();
        Run(0.4f);
        Assert.Equal(10, Scene.fightCamera.orthographicSize);
    }

    [Fact]
    public void DefineReadsConfigPlacesLanesConvertsPricesAndBuilds()
    {
        GameWorld.Start();
        Assert.Equal(new object[] { 360f, 3f, new Vector3(0, -6, -50) }, new object[] { Define.ANGLE_SPEED, Define.TASK_ALLOW_FIRE_TIME, Define.ENTER_GAME_POS });
        Vector3 top = Define.posTop(0), birth = Define.posMonsterBirth((RunWay)2, -1);
        // Lane x steps by 4.13: lane 2 is at -2.065, lane 3 at 2.065, and posTop(0) at -10.325,
        // two steps below lane 2.
        Assert.Equal(new[] { -10.325f, 11.5f, -11.5f, -2.065f, 15, -1, 2.065f }.Select(f => Math.Round(f, 3)),
            new[] { top.x, top.y, Define.posBottom((RunWay)5).y, birth.x, birth.y, birth.z, Define.PosX((RunWay)3) }.Select(f => Math.Round(f, 3)));
        Assert.Equal(5, Define.ToSceneH(480));
        // x = 8.1 is off screen but y = 10 is not; a monster is out at y = 20.1 but not at x =
        // -9.9.
        Assert.Equal(new[] { true, false, true, false }, new[] { Define.isScreenOut(new Vector3(8.1f, 0)), Define.isScreenOut(new Vector3(0, 10)), Define.isMonsterOut(new Vector3(0, 20.1f)), Define.isMonsterOut(new Vector3(-9.9f, 0)) });
        TableBattery t = TableBattery.Get("骨头战士1");
        // With this table a level of -1 prices at 50, and level 2 at 30.
        Assert.Equal(50, Define.GetPrice(t, new UISave.Battery { level = -1 }).price);
        Assert.Equal(30, Define.GetPrice(t, new UISave.Battery { level = 2 }).price);
        GameObject box = new GameObject("box");
        Define.AddBox(box);
        Assert.True(box.GetComponent<BoxCollider>().isTrigger && box.GetComponent<BoxCollider>().size.z == 1 && box.GetComponent<Rigidbody>().isKinematic);
        // A second AddBox on the same object adds no second collider.
        Define.AddBox(box, false);
        Assert.Single(box.GetComponentsInChildren<Collider>());
        // The two colours differ only in alpha, 0 against 1; only the opaque red one gets a light,
        // parented to box and scaled by 2.
        Assert.Null(Define.AddLight(new Color { r = 1 }, box.transform, 2));
        GameObject light = Define.AddLight(Color.red, box.transform, 2);
        Assert.Same(box.transform, light.transform.parent);
        Assert.Equal(new Vector3(2, 2, 2), light.transform.localScale);
    }
}
