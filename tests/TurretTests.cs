using System;
using System.Reflection;
using SKY;
using UnityEngine;
using Xunit;

// Turrets, skills, revive, drops, formations, the flying stage and the ready screen, played in the game layout.
public class TurretTests
{
    // a new fight from the stage, past its title, with firing allowed
    static void Fight(uint task = 1)
    {
        GameWorld.Start();
        Player.I().NewPlayer(task);
        GameWorld.Run(8);
        GameTask.allowFire = true;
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
        Assert.True(UIBattery.I().isShow);
        Assert.Equal(0f, Time.timeScale);
        Tap("Battery", "骨头战士1");
        Assert.False(UIBattery.I().isShow);
        Assert.Equal(90, Player.I().gear);
        Battery b = p.battery;
        Assert.False(b.enabled);
        GameWorld.Run(2);
        Assert.True(b.enabled);
        Assert.Equal(Vector3.one, b.trans.localScale);
        // it fires at the monsters of the stage
        Assert.Contains(Scene.bulletRoot.GetComponentsInChildren<Bullet>(), x => x.owner == b);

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
}
