/*
 * Each test makes one monster on an emptied field, runs a token script on it through TokenGame,
 * steps the world and checks HP, flags, position and the bullets and monsters the script spawned.
 * NewMonster leaves any running fight, lets the world settle and empties the monster and bullet
 * roots before it creates, so the counts asserted later hold only this test's objects. Each test
 * ends with Clear for the next one, since all tests share one static world.
 */
using System.Linq;
using SKY;
using UnityEngine;
using Xunit;

// Object tokens, monster actions and dummy children, run from scripts in the game's world.
public class ObjectActionTokenTests
{
    // a monster alone on the field, no fight of another test going on
    static Monster NewMonster(string id, float x, float y)
    {
        GameWorld.Start();
        // A fight left by another test would keep its stage running and spawning into this one.
        if (Player.I().isFight) Player.I().ShowMain();
        GameWorld.Run(0.2f);
        // This clears after the settling run, so anything spawned during that run is gone too.
        Clear();
        return TableMonster.Create(id, new Vector3(x, y), true);
    }

    // nothing of this test left to reach the player
    static void Clear()
    {
        Scene.monsterRoot.gameObject.DelChilds(true);
        Scene.bulletRoot.gameObject.DelChilds(true);
    }

    static void Exec(string script, MonsterObj m)
    {
        // The monster's GameObject is the sender and the monster is the owner in the AttrParam,
        // which the object tokens act on.
        TokenGame.I().Parse(script).Exec(m.gameObject, new AttrParam(m, null));
    }

    [Fact]
    public void ObjectTokensChangeTheirObject()
    {
        Monster m = NewMonster("小怪", 0, 5);
        m.StateAdd("减速", new AttrParam(m, null));
        Exec("对象加血(-3);碰撞死亡();显示BOSS血条();旋转动画(0,0,90);闪现位置(顶正中);发射子弹(怪物子弹,90);" +
            "状态检查(减速,驱散状态(减益));分裂怪物(快怪,2)", m);
        // The monster starts at 10 HP, as the other tests assert, so a change of -3 leaves 7.
        Assert.Equal(7, m.attr.get(Attr.HP));
        Assert.True(m.isShowBossHp);
        Assert.Equal(MonsterObj.ColliderType.Die, m.colliderType);
        Assert.InRange(m.trans.position.y, 10.4f, 11.6f);
        Assert.Equal(1, Scene.bulletRoot.childCount);
        // Three is the original monster plus the two from the split.
        Assert.Equal(3, Scene.monsterRoot.GetComponentsInChildren<Monster>().Length);
        GameWorld.Run(1);
        // The dispel runs inside the state check only because the slow state was added before
        // Exec.
        Assert.Null(m.StateFind(TableRecordTemplate<TableState, string>.Get("减速")));
        Assert.Equal(90f, m.trans.eulerAngles.z, 0);
        Clear();
    }

    [Fact]
    public void ActionsRunOneAfterAnotherFromTheScript()
    {
        Monster m = NewMonster("小怪", 0, 5);
        Exec("设定AI(移动到点(1,8,30);召唤怪物(快怪,2,顶左);播放动作(attack,0.5);开火(怪物子弹,2);动作等待怪物(idle);移动到点(-1,0,30);眩晕(5))", m);
        GameWorld.Run(0.3f);
        // From (0,5) to (1,8) is about 3.2 units, which speed 30 covers well within 0.3 s.
        Assert.Equal("(1.0, 8.0)", new Vector2(m.trans.position.x, m.trans.position.y).ToString());
        // The loop runs at most 60 frames, until the action reaches the monster wait; by then the
        // fire step has made its 2 bullets.
        for (int i = 0; i < 60 && !(m.action is ActionPoseWaitMonster); i++) GameWorld.Run(GameWorld.FRAME);
        Assert.Equal(2, Scene.bulletRoot.childCount);
        Scene.bulletRoot.gameObject.DelChilds(true);
        // The test removes every other monster before running on, then checks that the next move
        // in the script has run.
        foreach (Monster q in Scene.monsterRoot.GetComponentsInChildren<Monster>()) if (q != m) Object.Destroy(q.gameObject);
        GameWorld.Run(0.6f);
        // From (1,8) to (-1,0) is about 8.2 units, which speed 30 covers in 0.6 s.
        Assert.Equal("(-1.0, 0.0)", new Vector2(m.trans.position.x, m.trans.position.y).ToString());
        Clear();
    }

    [Fact]
    public void DummiesHoldChildrenEffectsAndHitParts()
    {
        Monster m = NewMonster("小怪", 0, 5);
        Exec("更换模型(model/boss_dummy);创建子怪(炮台怪,左炮);创建受击部位(核心,2);子怪特效(左炮,1000);子怪开火(左炮)", m);
        Transform gun = UnityTool.Find(m.trans, "左炮");
        Assert.Equal("炮台怪", gun.gameObject.GetComponentInChildren<Monster>().table.id);
        Assert.Equal(1, Scene.bulletRoot.childCount);
        MonsterPart part = m.obj.GetComponentInChildren<MonsterPart>();
        // The hit part sits on the dummy's named point.
        Assert.Equal(UnityTool.Find(m.trans, "核心").position, part.trans.position);
        // A hit of 4 on the part is taken from the owner: 10 becomes 6.
        part.OnHit(null, 4);
        Assert.Equal(6, m.attr.get(Attr.HP));
        GameWorld.Run(1);
        // After a second the child monster is still at its gun point.
        Assert.Equal(gun.position, gun.gameObject.GetComponentInChildren<Monster>().trans.position);
        Clear();
    }

    [Fact]
    public void AHitPartIsOnItsOwnersSideItsOwnBulletsPassIt()
    {
        Monster m = NewMonster("小怪", 0, 5);
        MonsterPart.Create(m, null, 2);
        Bullet own = Bullet.Create("model/bullet", m, m.trans.position, Vector3.up, 0, 3);
        GameWorld.Run(0.2f);
        // The owner's own bullet still exists after 0.2 s and the owner's HP is unchanged, so it
        // passed the part.
        Assert.True(own);
        Assert.Equal(10, m.attr.get(Attr.HP));
        Clear();
    }

    [Fact]
    public void StateCheckNeedsItsStateAndBatteryTokensLastTheirTime()
    {
        Monster m = NewMonster("小怪", 0, 5);
        // Without the slow state the check runs nothing: Exec returns null and the HP stays at 10.
        Assert.Null(TokenGame.I().Parse("状态检查(减速,对象加血(-3))").Exec(m.gameObject, null));
        Assert.Equal(10, m.attr.get(Attr.HP));
        Battery b = TableBattery.Create("骨头战士1", Pedestal.GetPedestal(Pedestal.Style.Battery, 0));
        // This waits for the new battery to grow in before the tokens act on it.
        GameWorld.Run(1.5f);
        Exec("炮塔无伤害(1);炮塔禁止开火(1)", m);
        Assert.False(b.enabled);
        Assert.Equal(0, b.attr[Attr.HARM_SENOND]);
        // Both tokens last 1 s, so 1.2 s later the battery is enabled again.
        GameWorld.Run(1.2f);
        Assert.True(b.enabled);
        b.Clear();
        Clear();
    }
}
