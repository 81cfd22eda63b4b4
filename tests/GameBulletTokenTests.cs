/*
 * Runs game, boss and bullet tokens by parsing script strings and executing them on a freshly
 * loaded stage, then checks the results by stepping the shared world frame by frame. Stage loads a
 * task with the player's component switched off and the clock running. Wait advances by game time.
 * Exec returns only the monsters a script added, by comparing the monster root before and after.
 * Each test turns the player back on at its end, since later tests share the same world.
 */
using System.Collections.Generic;
using System.Linq;
using SKY;
using UnityEngine;
using Xunit;

// The game and bullet tokens, run from scripts in the game layout: a stage loaded (its monsters not yet come),
// the player's turret still.
public class GameBulletTokenTests
{
    static void Stage(uint task)
    {
        GameWorld.Start();
        // A disabled component gets no per-frame updates, so the player takes no part while the
        // tests count monsters and read their hit points.
        Player.I().enabled = false;
        Scene.I().Load(task, null);
        // Reset here because an earlier test can leave the game stopped or paused, as the tutorial
        // test does at its end.
        Time.timeScale = 1;
        GameTask.isPause = false;
        GameWorld.Run(GameWorld.FRAME);
    }

    // frames for the seconds of game time (other tests may have left the game clock stepped twice a frame)
    static void Wait(float seconds)
    {
        // The loop stops on the clock, not a frame count, so it can overshoot by at most one
        // frame's step.
        float end = GameTask.runTime.time + seconds;
        while (GameTask.runTime.time < end) GameWorld.Run(GameWorld.FRAME);
    }

    // the monsters the script made
    static List<Monster> Exec(string script, object sender)
    {
        var before = Scene.monsterRoot.GetComponentsInChildren<Monster>();
        TokenGame.I().Parse(script).Exec(sender, null, GameTask.tokenInstance);
        // Monsters that existed before the script, such as the stage's own, drop out of the
        // result.
        return Scene.monsterRoot.GetComponentsInChildren<Monster>().Except(before).ToList();
    }

    static float Hp(MonsterObj m) { return m.attr[Attr.HP]; }

    [Fact]
    public void GameScriptCreatesSlowsBombsPullsAndClears()
    {
        Stage(1);
        List<Monster> ms = Exec("创建单个怪物(小怪,顶正中);创建单个怪物(快怪,顶正中);全体加状态(减速);炸弹(3)", GameTask.I());
        Assert.Equal(new[] { "小怪", "快怪" }, ms.Select(m => m.name));
        Assert.Equal(new[] { 7f, 2f }, ms.Select(Hp));
        Assert.All(ms, m => Assert.Equal(0.5f, m.moveScale));
        // the hole at the origin pulls both in, hurting 3 a second: the fast one dies
        Exec("黑洞(1,100,3)", new GameObject());
        Wait(1.1f);
        Assert.True(ms[1].isDied);
        Assert.Equal(4f, Hp(ms[0]), 1);
        Assert.True(ms[0].trans.position.magnitude < 0.5f);
        Exec("删除怪物", null);
        Assert.True(ms[0].isDied);
        Player.I().enabled = true;
    }

    [Fact]
    public void ARandomDropTeamCreatesEveryColumnOfItsRound()
    {
        Stage(1);
        var before = Scene.monsterRoot.GetComponentsInChildren<Monster>();
        Exec("创建随机下落队形(怪物=快怪,全相同,每轮几列=2,轮数量=0,列数量=1)", GameTask.I());
        Wait(0.5f);
        Assert.Equal(2, Scene.monsterRoot.GetComponentsInChildren<Monster>().Except(before).Count(m => m.name == "快怪"));
        Player.I().enabled = true;
    }

    [Fact]
    public void BossScriptsDropMonstersRunCommandsOnTimeAndSleepItsAi()
    {
        Stage(3);
        // Assigned to GameTask.boss so that the BOSS tokens below act on this monster.
        Monster boss = GameTask.boss = TableMonster.Create("大王", new Vector3(0, 6, 0), true);
        List<Monster> ms = Exec("BOSS落怪(小怪,2);BOSS执行(范围加状态(减速,3));BOSS定时脚本(1,BOSS落怪(快怪,1));BOSS执行(AI休眠(2))", GameTask.I());
        Assert.Equal(2, ms.Count(m => m.name == "小怪" && Mathf.Abs(m.trans.position.x) <= 2 && m.moveScale == 0.5f));
        Assert.Null(boss.ai);
        Wait(1.1f);
        Assert.Single(Scene.monsterRoot.GetComponentsInChildren<Monster>(), m => m.name == "快怪");
        Wait(1f);
        // 1.1 + 1 = 2.1 s have passed, which is past the 2 s sleep, so the AI is back.
        Assert.NotNull(boss.ai);
        // the timed script ends with its boss
        GameObject.Destroy(boss.gameObject);
        Wait(1.1f);
        // The timer fired at 1 s and 2 s for two fast monsters; with the boss destroyed, nothing
        // is added at 3 s, so the count stays 2.
        Assert.Equal(2, Scene.monsterRoot.GetComponentsInChildren<Monster>().Count(m => m.name == "快怪"));
        Player.I().enabled = true;
    }

    [Fact]
    public void BulletHitTokensBombStateChainDelayAndSplit()
    {
        Stage(1);
        Monster[] ms = new[] { -4f, -3f, -1.3f, 4f }.Select(x => TableMonster.Create("小怪", new Vector3(x, 3, 0), true)).ToArray();
        Bullet.Create("model/bullet", Player.I(), ms[0].trans.position, Vector3.up, 0, 4,
            TokenGame.I().Parse("子弹爆炸(2,0.5);子弹加状态(减速);子弹闪电链(2,1.8,1);子弹延迟伤害(0.5,0.5)"));
        // the shotgun's own hit token: three bullets of it fan out past the target
        Bullet.Create("model/bullet", Player.I(), ms[3].trans.position, Vector3.up, 0, 4, TableRecordTemplate<TableWeapon, string>.Get("散弹1").tokenHit);
        // Speed 0 at the targets' own positions: two frames are enough to hit.
        GameWorld.Run(GameWorld.FRAME * 2);
        Assert.Equal(new[] { 4f, 4f, 6f, 6f }, ms.Select(Hp));
        Assert.Equal(0.5f, ms[0].moveScale);
        Assert.Equal(3, Scene.bulletRoot.GetComponentsInChildren<Bullet>().Length);
        Wait(0.5f);
        // The delayed damage lands after 0.5 s, taking the first monster from 4 to 2.
        Assert.Equal(2f, Hp(ms[0]));
        Player.I().enabled = true;
    }

    [Fact]
    public void BatteriesAreHealedUpToFullAndGoUpALevel()
    {
        Stage(1);
        Pedestal p = Pedestal.GetPedestal(Pedestal.Style.Battery, 2);
        Battery b = TableBattery.Create("骨头战士1", p);
        Wait(2);
        b.attr.set(Attr.HP, 5);
        Exec("全体加血(100);炮塔加星(1)", null);
        Assert.Equal(b.attr[Attr.HP_MAX], b.attr[Attr.HP]);
        // Read through the pedestal rather than b, with the "+" added to the id.
        Assert.Equal("骨头战士1+", p.battery.table.id);
        Player.I().enabled = true;
    }
}
