using System.Linq;
using SKY;
using UnityEngine;
using Xunit;

// Script tokens of a fight: cards, hits, AI, drops, formations, the tutorial.
public class FightTokenTests
{
    static void Fight(uint task)
    {
        GameWorld.Start();
        // a wave report of the last test's fight loads its next stage when it closes
        for (int i = 0; i < 20 && GameTask.isPause; i++) GameWorld.Run(0.5f);
        Player.I().NewPlayer(task);
        GameWorld.Run(8);
    }

    static Monster Mon(string id, float x, float y)
    {
        return TableMonster.Create(id, new Vector3(x, y, 0), true);
    }

    static void Exec(string script, object sender, object e = null)
    {
        Assert.NotNull(TokenGame.I().Parse(script).Exec(sender, e, GameTask.tokenInstance));
    }

    [Fact]
    public void CardsGatherShrinkAndBringFriends()
    {
        Fight(1);
        Monster a = Mon("小怪", -3, 8), b = Mon("小怪", 3, 8);
        Exec("使用卡牌(卡3)", null);
        GameWorld.Run(1.1f);
        Assert.True(Vector3.Distance(a.trans.position, b.trans.position) < 0.2f);
        Exec("使用卡牌(卡2)", null);
        GameWorld.Run(0.7f);
        Assert.False(a || b);
        Exec("使用卡牌(卡4)", null);
        GameWorld.Run(0.5f);
        Assert.Equal(3, Scene.friendRoot.childCount);
        // the friends fire for 10 s: gone before other tests
        Scene.friendRoot.gameObject.DelChilds(true);
    }

    static void Shoot(Monster m, string script)
    {
        Bullet.Create("model/bullet", Player.I(), m.trans.position - Vector3.up, Vector3.up, 30, 1, TokenGame.I().Parse(script));
        GameWorld.Run(0.1f);
    }

    [Fact]
    public void HitsPushBackScaleAndDaze()
    {
        Fight(1);
        // off the middle lane, where the stage's monsters walk
        Monster m = Mon("小怪", -3, 4);
        Shoot(m, "击中缩放(0.5,0.4);击中脚本(击退(2,0.4))");
        Assert.True(m.trans.localScale.x < 0.9f);
        GameWorld.Run(0.4f);
        Assert.InRange(m.trans.position.y, 5.8f, 6.1f);
        Assert.Equal(1f, m.trans.localScale.x, 2);
        m = Mon("小怪", 3, 3);
        Shoot(m, "击晕(1)");
        float y = m.trans.position.y;
        GameWorld.Run(0.8f);
        Assert.Equal(y, m.trans.position.y);
        GameWorld.Run(0.4f);
        Assert.True(m.trans.position.y < y);
    }

    [Fact]
    public void AiCuresFlashesAndFriendsHeal()
    {
        Fight(1);
        Monster hurt = Mon("小怪", 1, 6), healer = Mon("小怪", 0, 6);
        hurt.OnHit(null, 5);
        healer.ai = new AiScript("AI治疗(3,0.5,3);AI闪现(顶正中,0.5)");
        GameWorld.Run(0.6f);
        Assert.Equal(8, hurt.attr.get(Attr.HP));
        GameWorld.Run(0.5f);
        Assert.InRange(healer.trans.position.y, 10.4f, 11.6f);

        Player.I().OnHit(null, 1);
        int hp = Player.I().hp;
        TableMonster.Create("医疗兵", Vector3.zero, false);
        GameWorld.Run(3.1f);
        Assert.Equal(hp + 1, Player.I().hp);
    }

    // the items dropped near (0,-6), away from the stage's timed drops
    static Item[] Near()
    {
        return Scene.itemRoot.GetComponentsInChildren<Item>().Where(i => !i.isDied && Maths.Distance2D(i.trans.position, new Vector3(0, -6)) < 2.5f).ToArray();
    }

    [Fact]
    public void DropsOneCardAStageAndTheBoxScattersItsItems()
    {
        Fight(2);
        GameTask.allowFire = false;
        Assert.NotNull(UnityTool.Find(Scene.monsterRoot, "宝箱怪"));
        GameTask.允许掉落卡牌 = true;
        Exec("掉落卡牌(卡牌2);掉落卡牌(卡牌3);关卡死亡掉落(宝箱)", Mon("小怪", 0, -6));
        Item[] items = Near();
        Assert.Equal(new[] { "", "卡2" }, items.Select(i => i.card).OrderBy(c => c));
        items.First(i => i.card == "").MouseClick();
        GameWorld.Run(0.1f);
        Assert.Equal(4, Near().Length);
    }

    [Fact]
    public void FormationFillsWandersAndTakesNewOrders()
    {
        Fight(5);
        // two of a kind share the table's script: each fills its own points
        Phalanx p = TablePhalanx.Create("三角阵", new Vector3(0, 5)), q = TablePhalanx.Create("三角阵", new Vector3(0, 8));
        GameWorld.Run(0.5f);
        Assert.Equal(3, p.monsterCount);
        Assert.Equal(3, q.monsterCount);
        // shielded from the player's fire
        Exec("设定阵型属性(加状态,复活无敌)", p.gameObject);
        Vector3 at = p.trans.position;
        GameWorld.Run(1.5f);
        Assert.NotEqual(at, p.trans.position);

        Exec("阵型恒定速度(5);阵型随机排列;阵型切换AI(AI闪现(顶,0.2))", p.gameObject);
        GameWorld.Run(0.3f);
        Assert.Equal(5, p.speedFollow);
        p.ForEach(m => Assert.True(m.isAlwaysSpeed && m.trans.position.y > 10));
        Assert.Equal(3, p.monsterCount);
    }

    // the tutorial's text step: the game waits for a tap on the black screen
    static void TapBlack()
    {
        Assert.True(GameTask.isPause);
        UICamera.Click(NGuiForm.FindForm("Black").Find("btnAnykey").gameObject);
        GameWorld.Run(0.2f);
        Assert.False(GameTask.isPause);
    }

    [Fact]
    public void TutorialStepsWaitForThePlayer()
    {
        Fight(0);
        // the boss stays out of the steps (it neither fires nor is shot), the player can't be hurt
        Assert.False(GameTask.boss.gameObject.activeSelf);
        int hp = Player.I().hp;
        TapBlack();
        Assert.True(GameTask.allowFire);
        Exec("掉落宝箱物品(金币,2)", Mon("小怪", 0, -6));
        // the player's kills drop boxes too: every item on the field is tapped
        for (int i = 0; i < 10 && !GameTask.isPause; i++)
        {
            foreach (Item item in Scene.itemRoot.GetComponentsInChildren<Item>()) item.MouseClick();
            GameWorld.Run(0.5f);
        }
        TapBlack();
        Pedestal p = Pedestal.FindPedestal(Pedestal.Style.Battery, true, false);
        Assert.True(Pedestal.helpMakeBatter && p.helpMakeBatterAlone);
        TableBattery.Create("骨头战士1", p);
        GameWorld.Run(0.2f);
        // the step ends once the turret stands; then the sell step sells it
        Assert.True(Pedestal.helpMakeBatter && !p.isEmpty);
        GameWorld.Run(2);
        Assert.False(Pedestal.helpMakeBatter || p.helpMakeBatterAlone);
        // a built pedestal does not open here: the sell step sells it, the player taps on to the boss's talk
        Assert.True(p.isEmpty && GameTask.isPause);
        UICamera.Click(NGuiForm.FindForm("Black").Find("btnAnykey").gameObject);
        GameWorld.Run(0.2f);
        Assert.True(GameTask.boss.gameObject.activeSelf);
        TapBlack();
        // the camera looks at the boss with the game stopped, then comes back
        Assert.Equal(0, Time.timeScale);
        GameWorld.Run(1.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(hp, Player.I().hp);
        // the boss dies: stage 1 runs its own three monsters alone, then its report
        GameTask.boss.OnHit(null, 1e6f);
        GameWorld.Run(2);
        Assert.Equal(1u, GameTask.tableId);
        Assert.False(Monster.友军无敌);
        GameWorld.Run(7);
        Scene.I().ClearMonster();
        GameWorld.Run(3);
        Assert.Equal(0, Scene.monsterRoot.childCount);
        Assert.True(GameTask.isPause);
    }
}
