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
}
