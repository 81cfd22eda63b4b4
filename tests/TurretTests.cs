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
}
