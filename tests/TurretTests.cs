using System;
using System.Reflection;
using SKY;
using UnityEngine;
using Xunit;

// Turrets, skills, revive, drops, formations, the flying stage and the ready screen, played in the game layout.
public class TurretTests
{
    // a new fight from the stage, past its title
    static void Fight(uint task = 1)
    {
        GameWorld.Start();
        // the last fight left first: its stage would end in a wave report that loads the next stage over the new
        // game, where a dead player stands it still
        if (Player.I().isFight) Player.I().ShowMain();
        GameWorld.Run(0.2f);
        Player.I().NewPlayer(task);
        GameWorld.Run(8);
    }

    static GameObject Ui(string form, string name)
    {
        return UnityTool.Find(GameObject.Find("/UI/" + form).transform, name).gameObject;
    }

    static void Tap(string form, string name)
    {
        UICamera.Click(Ui(form, name));
        GameWorld.Run(GameWorld.FRAME);
    }

    // a touch on a scene object, as the host's tap
    static void Touch(Transform t)
    {
        Host.mousePosition = Scene.fightCamera.WorldToScreenPoint(t.position);
        Host.mouseButtons[0] = true;
        GameWorld.Run(GameWorld.FRAME);
        Host.mouseButtons[0] = false;
        GameWorld.Run(GameWorld.FRAME);
    }

    [Fact]
    public void PedestalBuildsABatteryThatFiresAndIsLevelledRepairedAndSold()
    {
        Fight();
        Pedestal p = Pedestal.GetPedestal(Pedestal.Style.Battery, 2);
        Player.I().gear = 100;
        Touch(p.transform);
        Tap("Battery", "骨头战士1");
        Assert.False(UIBattery.I().isShow);
        Assert.Equal(90, Player.I().gear);
        // it grows in, then fires at the monsters of the stage
        Battery b = p.battery;
        Assert.False(b.enabled);
        // a monster above it, out of the player's reach while his turret is still
        Player.I().enabled = false;
        TableMonster.Create("小怪", p.transform.position + new Vector3(0, 8, 0), true);
        bool fired = false;
        for (int i = 0; i < 90 && !fired; i++)
        {
            GameWorld.Run(GameWorld.FRAME);
            fired = Array.Exists(Scene.bulletRoot.GetComponentsInChildren<Bullet>(), x => x.owner == b);
        }
        Assert.True(fired);
        Assert.Equal(Vector3.one, b.trans.localScale);
        Player.I().enabled = true;

        // level up: the next record on the same pedestal
        Touch(p.transform);
        Tap("Battery", "btnLevelUp");
        Assert.Equal("骨头战士1+", p.battery.table.id);
        Assert.Equal(75, Player.I().gear);
        // level max, once sure
        GameWorld.Run(1);
        Touch(p.transform);
        Tap("Battery", "btnLvMax");
        Assert.True(UISure.I().isShow);
        Tap("Sure", "btnOk");
        Assert.Equal("骨头战士1++", p.battery.table.id);
        // repair when hurt, sell once sure
        GameWorld.Run(1);
        p.battery.OnHit(null, 5);
        Touch(p.transform);
        Assert.True(Ui("Battery", "btnRepair").activeSelf);
        Tap("Battery", "btnRepair");
        Assert.True(p.battery.isFullHp);
        Touch(p.transform);
        Tap("Battery", "btnSell");
        Tap("Sure", "btnOk");
        Assert.True(p.isEmpty);
        Assert.Equal(1, Battery.sellCount);
        // a one-shot button leaves the list once its battery stands
        UIBattery.I().AddBattery(TableBattery.Get("火焰塔1"));
        GameWorld.Run(1);
        Touch(p.transform);
        Tap("Battery", "火焰塔1");
        Assert.Equal("火焰塔1", p.battery.table.id);
        Assert.False(UIBattery.I().FindBattery("火焰塔1"));
    }

    [Fact]
    public void PedestalRulesIndicatorLanePickersAndABatteryKilled()
    {
        Fight();
        Pedestal p0 = Pedestal.GetPedestal(Pedestal.Style.Battery, 0);
        Pedestal p3 = Pedestal.GetPedestal(Pedestal.Style.Battery, 3);
        // the build indicator on empty pedestals once one battery is affordable
        Player.I().gear = 5;
        GameWorld.Run(0.5f);
        Assert.False(UnityTool.Find(p0.transform, "levelup").gameObject.activeSelf);
        Player.I().gear = 50;
        GameWorld.Run(0.5f);
        Assert.True(UnityTool.Find(p0.transform, "levelup").gameObject.activeSelf);
        // no menu in the first 3 s of a game
        Player.NewPlayerTime = Time.time;
        Touch(p0.transform);
        Assert.False(UIBattery.I().isShow);
        Player.NewPlayerTime = -10;
        // on task 0 building waits for both help flags
        FieldInfo id = typeof(GameTask).GetField("_tableID", BindingFlags.NonPublic | BindingFlags.Static);
        uint task = (uint)id.GetValue(null);
        id.SetValue(null, 0u);
        Pedestal.helpMakeBatter = true;
        p0.helpMakeBatterAlone = false;
        Touch(p0.transform);
        Assert.False(UIBattery.I().isShow);
        p0.helpMakeBatterAlone = true;
        Touch(p0.transform);
        Assert.True(UIBattery.I().isShow);
        UIBattery.I().Hide();
        id.SetValue(null, task);

        Battery b = TableBattery.Create("骨头战士1", p3);
        GameWorld.Run(1);
        Assert.Same(p3, Pedestal.FindPedestal(Pedestal.Style.Battery, false, false));
        Assert.Equal(b.trans.position, Pedestal.FindBatteryWay());
        Assert.Contains(Pedestal.Find(), new MonsterObj[] { Player.I(), b });
        // lanes three apart alternate; the shuffle deals all six
        Vector3 way = Pedestal.RandWay(3);
        Assert.NotEqual(way, Pedestal.RandWay(3));
        Assert.Equal(way, Pedestal.RandWay(3));
        var lanes = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 6; i++) lanes.Add(Pedestal.RandWayShuffle().x);
        Assert.Equal(6, lanes.Count);

        // hit to death: the pedestal is free again
        int died = Battery.dieCount;
        b.OnHit(null, 1e6f);
        GameWorld.Run(0.1f);
        Assert.True(p3.isEmpty);
        Assert.Equal(died + 1, Battery.dieCount);
    }

    static int Triggers(string path)
    {
        var a = UnityTool.Find(GameObject.Find("/UI/Fight").transform, path).GetComponent<Animator>();
        return ((System.Collections.IList)typeof(Animator).GetField("_triggers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a)).Count;
    }

    [Fact]
    public void StarsRaiseTheSkillThenABranchIsPickedAndThePlayerFollowsTheBestWeapon()
    {
        Fight();
        TableSkill gun = TableSkill.Get("机枪");
        Assert.Equal(1, gun.skillData.level);
        // short of stars nothing happens; enough: the skill levels, with sound and animation
        int shown = Triggers("skillLevelup_base");
        double harm = Player.I().attr.get(Attr.HARM_SENOND);
        Player.I().star = 14;
        GameWorld.Run(0.5f);
        Assert.Equal(1, gun.skillData.level);
        // the fight's panel prices the skill at its level: no toast that stars are short
        Assert.False(UIText.I().isShow);
        Player.I().star = 15;
        GameWorld.Run(0.5f);
        Assert.Equal(2, gun.skillData.level);
        Assert.True(Triggers("skillLevelup_base") > shown);
        Assert.True(Player.I().attr.get(Attr.HARM_SENOND) > harm);
        // maxed with two next skills: the branch choice, the game held
        Player.I().star = 20;
        GameWorld.Run(0.5f);
        Assert.Equal(3, gun.skillData.level);
        Assert.True(UISkill.I().isShow);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ui("Skill", "散弹/prefabSkill(Clone)/brnLevelUp").activeSelf);
        // the detail panel of a node
        Tap("Skill", "激光/prefabSkill(Clone)/detailClick");
        Assert.True(UISkillDetail.I().isShow);
        Assert.Equal("穿透的光", Ui("Skill", "skillDetail/skillDetail").GetComponent<UILabel>().text);
        // the pick levels the branch; the player takes its weapon and model
        Tap("Skill", "散弹/prefabSkill(Clone)/brnLevelUp");
        GameWorld.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, TableSkill.Get("散弹").skillData.level);
        Assert.Same(TableWeapon.Get("散弹1"), UISkill.I().FindBestWeapon().first);
        Assert.StartsWith("player_shot", Player.I().body.transform.GetChild(0).name);
    }

    // hits to death, past the last revive's invincibility
    static void Die()
    {
        Player.I().StateDel("复活无敌");
        for (int i = 0; i < 10 && !Player.I().isDied; i++) Player.I().OnHit(null, 1);
        Assert.True(Player.I().isDied);
        GameWorld.Run(GameWorld.FRAME);
    }

    [Fact]
    public void ReviveCountsDownTakesDiamondsOrAnAdAndReportsAfterTheLastCost()
    {
        Fight();
        Player.I().rmb = 100;
        Battery b = TableBattery.Create("骨头战士1", Pedestal.GetPedestal(Pedestal.Style.Battery, 1));
        Die();
        Assert.True(App.isPause);
        Assert.Equal("150", Ui("Relive", "reliveLabel").GetComponent<UILabel>().text);
        Assert.Equal("num5(Clone)", Ui("Relive", "dummy").transform.GetChild(0).name);
        // short of diamonds: the toast, gone after 3 s
        Assert.True(Ui("Relive", "relive_grey").activeSelf);
        Tap("Relive", "btnRelive");
        Assert.Equal("Diamond is not enough", Ui("Text", "Label").GetComponent<UILabel>().text);
        GameWorld.Run(3.1f);
        Assert.False(UIText.I().isShow);
        // the stand-in's ad is not watched; skip takes a second off
        Tap("Relive", "btnMovie");
        Assert.True(UIRelive.I().isShow);
        Assert.False(Ui("Relive", "btnMovie").activeSelf);
        Tap("Relive", "btnSkip");
        Assert.Equal("num4(Clone)", Ui("Relive", "dummy").transform.GetChild(0).name);

        // the count goes on by the clock's seconds to the report
        for (int i = 0; i < 3; i++) Tap("Relive", "btnSkip");
        System.Threading.Thread.Sleep(1100);
        GameWorld.Run(GameWorld.FRAME);
        Assert.True(UIReport.I().isShow);
        Tap("Report", "btnOk");

        // with diamonds: HP refilled, invincible player and batteries
        Fight();
        Player.I().rmb = 1000;
        b = TableBattery.Create("骨头战士1", Pedestal.GetPedestal(Pedestal.Style.Battery, 1));
        Die();
        Tap("Relive", "btnRelive");
        Assert.False(UIRelive.I().isShow);
        Assert.Equal(850, Player.I().rmb);
        Assert.Equal(TableHero.Get("英雄").hp, Player.I().hp);
        Assert.NotNull(Player.I().StateFind(TableState.Get("复活无敌")));
        Assert.NotNull(b.StateFind(TableState.Get("复活无敌")));
        // an ad watched revives too; after the last cost the report opens at once
        AdsAdMob.I().watched = true;
        Die();
        Tap("Relive", "btnMovie");
        AdsAdMob.I().watched = false;
        Assert.False(Player.I().isDied);
        Die();
        Tap("Relive", "btnRelive");
        Die();
        Assert.False(UIRelive.I().isShow);
        Assert.True(UIReport.I().isShow);
        Tap("Report", "btnOk");
        Assert.False(App.isPause);
    }

    [Fact]
    public void DropsAreCollectedByATapAndTheirTokensPayOut()
    {
        Fight();
        // monsters dying drop by the stage's drop tokens (half of the time)
        for (int i = 0; i < 30 && Scene.itemRoot.childCount == 0; i++)
        {
            TableMonster.Create("小怪", new Vector3(0, 5, 0), true).OnHit(null, 1e6f);
            GameWorld.Run(0.1f);
        }
        Assert.NotNull(Scene.itemRoot.GetChild(0).GetComponent<Item>());
        // none left to reach the player
        Scene.I().ClearMonster();
        GameWorld.Run(0.1f);
        Scene.itemRoot.gameObject.DelChilds(true);

        int gear = Player.I().gear, hp = Player.I().hp, star = Player.I().star;
        string[] ids = { "金币", "幸运星", "卡牌", "炮台碎片", "桃心" };
        Item[] items = new Item[ids.Length];
        for (int i = 0; i < ids.Length; i++) items[i] = Item.Create(TableItem.Get(ids[i]), new Vector3(i * 2 - 4, 2, 0));
        foreach (Item item in items) Touch(item.trans);
        GameWorld.Run(0.5f);
        Assert.Equal(0, Scene.itemRoot.childCount);
        Assert.Equal(gear + 10, Player.I().gear);
        Assert.Equal(star + 5, Player.I().star);
        Assert.Equal(1, UIFight.I().cardRoot.childCount);
        Assert.Equal(1, UISave.I().player.FindBattery("火焰塔1", -1).piece);
        Assert.Equal(hp + 1, Player.I().hp);
        // a tap on the card (shown in a boss stage) uses it (卡1: 加血) and takes it from the card root
        UIFight.I().cardRoot.gameObject.SetActive(true);
        UICamera.Click(UIFight.I().cardRoot.GetChild(0).gameObject);
        GameWorld.Run(0.1f);
        Assert.Equal(0, UIFight.I().cardRoot.childCount);
        Assert.Equal(hp + 2, Player.I().hp);

        // a price kind's toast shows its icon; the black screen's tap closes it and runs its callback once, which
        // may show it again with its own
        UIText.I().ScreenText("", UIPrice.Kind.RMB);
        Assert.True(Ui("Text", "RMB").activeSelf);
        Assert.False(Ui("Text", "Money").activeSelf);
        int closed = 0;
        UIBlack.I().Show(() => UIBlack.I().Show(() => closed++));
        Tap("Black", "btnAnykey");
        Tap("Black", "btnAnykey");
        Assert.Equal(1, closed);
        Assert.False(UIBlack.I().isShow);
    }

    [Fact]
    public void FormationsFollowDropOnTheLastDeathAndRemoveThemselves()
    {
        // the player's turret stays away, so the monsters live
        GameWorld.Start();
        Player.I().NewPlayer(5);
        GameWorld.Run(2.5f);
        Player.I().SetShow(false);
        GameWorld.Run(6);
        Phalanx node = Scene.teamRoot.GetChild(0).GetComponent<Phalanx>();
        Assert.Equal(3, node.monsterCount);
        // linked monsters keep their places as the formation moves
        Monster m = node.GetMonster(0);
        Vector3 offset = m.trans.position - m.teamLink.trans.position;
        GameWorld.Run(1);
        Assert.True((m.trans.position - m.teamLink.trans.position).magnitude <= offset.magnitude + 0.5f);
        // the formation's tokens
        TokenGame.I().Parse("设定阵型属性(跟随速度,7)").Exec(node.gameObject);
        Assert.Equal(7f, node.speedFollow);
        TokenGame.I().Parse("阵型无怪时删除").Exec(node.gameObject);
        GameWorld.Run(0.1f);
        Assert.True(node);
        node.aiScript = new TokenScript();
        TokenGame.I().Parse("脚本结束").Exec(node.gameObject);
        Assert.Null(node.aiScript);
        // the last one to die runs the die token (gear) and drops; the empty formation goes
        int gear = Player.I().gear;
        node.GetMonster(2).OnHit(null, 1e6f);
        node.GetMonster(1).OnHit(null, 1e6f);
        Assert.Equal(gear, Player.I().gear);
        node.GetMonster(0).OnHit(null, 1e6f);
        Assert.Equal(gear + 5, Player.I().gear);
        GameWorld.Run(4);
        Assert.False(node);

        // a formation cleared by its token
        Phalanx other = TablePhalanx.Create("三角阵", Vector3.zero);
        TokenGame.I().Parse("阵型怪物清除").Exec(other.gameObject);
        GameWorld.Run(0.1f);
        Assert.False(other);
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++) GameWorld.Run(GameWorld.FRAME);
        Assert.True(done());
    }

    [Fact]
    public void TheFlyingStageSwitchesLaysOutItsRowsAndTheGroundComesBack()
    {
        // the boss stage's end leads on to the flying stage
        Fight(3);
        RunUntil(() => GameTask.boss != null);
        GameTask.boss.OnHit(null, 1e6f);
        // ground to flying: the ship takes the player away, the field goes up, the ground is hidden
        RunUntil(() => !Scene.防御圈.gameObject.activeSelf);
        Assert.Equal(Define.FLY_OFFSET_Y, Scene.fightCamera.transform.position.y);
        Assert.False(Player.I().gameObject.activeSelf);
        Assert.False(Pedestal.GetPedestal(Pedestal.Style.Battery, 0).gameObject.activeSelf);
        RunUntil(() => GameTask.I().fly.flyMain != null);
        Monster ship = GameTask.I().fly.flyMain;
        Assert.Equal("飞船", ship.tag);
        // aside, so that it takes nothing by itself
        ship.trans.position += new Vector3(20, 0, 0);
        // rows of diamonds and hearts, capped at one team each
        GameWorld.Run(5);
        Transform fly = GameObject.Find("/Scene/fly").transform;
        int diamonds = 0, hearts = 0;
        ItemFly diamond = null;
        for (int i = 0; i < fly.childCount; i++)
        {
            if (fly.GetChild(i).name.StartsWith("diamond")) { diamonds++; diamond = fly.GetChild(i).GetComponent<ItemFly>(); }
            if (fly.GetChild(i).name.StartsWith("heart")) hearts++;
        }
        Assert.Equal(6, diamonds);
        Assert.Equal(1, hearts);
        // the ship touching an item takes it
        int rmb = Player.I().rmb;
        diamond.trans.position = ship.trans.position;
        GameWorld.Run(0.1f);
        Assert.False(diamond);
        Assert.Equal(rmb + 1, Player.I().rmb);
        // the next ground stage restores everything
        RunUntil(() => Scene.防御圈.gameObject.activeSelf);
        Assert.Equal(0f, Scene.fightCamera.transform.position.y);
        Assert.Equal(10f, Scene.fightCamera.orthographicSize);
        Assert.True(Pedestal.GetPedestal(Pedestal.Style.Battery, 0).gameObject.activeSelf);
        Assert.Null(GameTask.I().fly.flyMain);
        RunUntil(() => Player.I().gameObject.activeSelf);
    }

    [Fact]
    public void TheReadyScreenUnlocksUpgradesAndEquipsBatteriesShownOnTheMainScene()
    {
        GameWorld.Start();
        UISave.PlayerSave save = UISave.I().player;
        save.money = 1000;
        save.rmb = 1000;
        save.maxWave = 12;
        save.FindBattery("骨头战士1", -1).piece = 10;
        save.AddBattery("火焰塔1", 5);
        // back from a fight, which hid the main scene
        SceneMain.I().isShow = false;
        Player.I().ShowMain();
        GameWorld.Run(1);
        // the main scene: best wave in 3D digits, the mark of a battery ready to level up, the shop pose
        Assert.Equal("num1(Clone)", GameObject.Find("/SceneMain/wave/四字组/dummy00").transform.GetChild(0).name);
        Assert.True(SceneMain.I().新炮塔标志.activeSelf);
        Tap("Main", "btnReady");
        Assert.True(UIReady.I().isShow);
        Assert.False(UIMain.I().isShow);
        // the hero's skill tree and back
        Tap("Ready", "btnHero");
        Assert.Equal(UISkill.Style.Hero, UISkill.I().showStyle);
        Tap("Skill", "btnHide");
        Assert.True(UIReady.I().isShow);

        // unlock with the pieces and coins, or with diamonds
        Tap("Ready", "火焰塔1");
        Tap("BatteryDetail", "炮台解锁");
        Assert.Equal(0, save.FindBattery("火焰塔1", -1).level);
        Assert.Equal(850, save.money);
        Tap("Ready", "冰冻塔1");
        Tap("BatteryDetail", "炮台钻石解锁");
        Assert.Equal(950, save.rmb);
        // upgrade: the popup, its gain blinking; then to the top level with diamonds
        Tap("Ready", "骨头战士1");
        Tap("BatteryDetail", "btnLeaveUp");
        Assert.Equal(1, save.FindBattery("骨头战士1", -1).level);
        GameObject gain = Ui("BatteryDetail_shengxing", "生命/升级值");
        bool shown = gain.activeSelf;
        GameWorld.Run(0.2f);
        Assert.NotEqual(shown, gain.activeSelf);
        Tap("BatteryDetail_shengxing", "btnDetailReturn");
        Tap("BatteryDetail", "btnLeaveUpMax");
        Assert.Equal(4, save.FindBattery("骨头战士1", -1).level);
        // the new star of this popup lights, not the one of the popup closed before it
        GameWorld.Run(2.1f);
        Assert.True(Ui("BatteryDetail_shengxing", "star3/effect").activeSelf);
        Assert.False(Ui("BatteryDetail_shengxing", "star4/effect").activeSelf);
        Assert.Equal(910, save.rmb);
        Assert.False(Ui("BatteryDetail", "btnLeaveUpMax").activeSelf);
        Tap("BatteryDetail_shengxing", "btnDetailReturn");
        // the top level is never ready, and asks no pieces: a tap on the upgrade leaves it there, a one-row turret's too
        Assert.Equal("0\\0", Ui("BatteryDetail", "expLabel").GetComponent<UILabel>().text);
        Tap("BatteryDetail", "btnLeaveUp");
        Assert.Equal(4, save.FindBattery("骨头战士1", -1).level);
        Tap("BatteryDetail", "btnDetailReturn");
        save.FindBattery("火焰塔1", -1).piece = 5;
        Tap("Ready", "火焰塔1");
        Tap("BatteryDetail", "btnLeaveUp");
        Assert.Equal(0, save.FindBattery("火焰塔1", -1).level);
        Tap("BatteryDetail", "btnDetailReturn");

        // equipped: sorted after the first equipped one, on the main scene's second slot; unequipped: back
        float cell = Ui("Ready", "grdBattery").GetComponent<UIGrid>().cellWidth;
        Assert.Equal(2 * cell, Ui("Ready", "冰冻塔1").transform.localPosition.x);
        Tap("Ready", "冰冻塔1");
        Assert.False(Ui("BatteryDetail", "btnUnEquip").activeSelf);
        Tap("BatteryDetail", "btnEquip");
        Assert.True(save.FindBattery("冰冻塔1", -1).isSelect);
        Assert.Equal(cell, Ui("Ready", "冰冻塔1").transform.localPosition.x);
        Assert.True(SceneMain.I().六个炮塔[3].transform.parent.gameObject.activeSelf);
        Tap("BatteryDetail", "btnUnEquip");
        Assert.Equal(2 * cell, Ui("Ready", "冰冻塔1").transform.localPosition.x);
        Assert.False(SceneMain.I().六个炮塔[3].transform.parent.gameObject.activeSelf);
        // back to the main menu; the idle pose of leaving does not cut into the shop pose of coming back
        Tap("BatteryDetail", "btnDetailReturn");
        Tap("Ready", "btnReturn");
        Assert.True(UIMain.I().isShow);
        Tap("Main", "btnReady");
        GameWorld.Run(1);
        Assert.False(SceneMain.I().mainCamera.GetComponent<Animation>()["idle"]._playing);
        Tap("Ready", "btnReturn");
    }

    [Fact]
    public void UILabelAddTypesItsTextThenShakesTheCamera()
    {
        GameWorld.Start();
        UILabelAdd add = new GameObject("talk").AddComponent<UILabelAdd>();
        UILabel label = add.GetComponent<UILabel>();
        add.ShowText("我是大王!", 0.5f, 1);
        GameWorld.Run(0.5f);
        Assert.Equal("", label.text);
        GameWorld.Run(0.5f);
        Assert.True(label.text.Length > 0 && label.text.Length < 5);
        Vector3 camera = Scene.fightCamera.transform.position;
        GameWorld.Run(0.6f);
        Assert.Equal("我是大王!", label.text);
        Assert.NotEqual(camera, Scene.fightCamera.transform.position);
        // no animation: at once
        add.ShowText("好", 0, 0);
        Assert.Equal("好", label.text);
        UnityEngine.Object.Destroy(add.gameObject);
    }
}
