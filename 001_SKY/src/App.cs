using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// The start: loads config and database, registers the tokens, sets up the game and the GM console,
/// then drives the frame and shows the main menu.
/// </summary>
public class App : RPGApp
{
    public static bool isPause;
    static App _app;
    public GameObject 卡牌背景变暗;

    public static App I()
    {
        return _app;
    }

    // the first game of this save (the play count is raised as a game starts)
    public bool isFirstGame { get { return Player.NewPlayerCount <= 1; } }

    protected override void Awake()
    {
        base.Awake();
        _app = this;
        Config.I();
        Singleton<SqliteDB>.Instance.Load("game.db", true);
        TokenRegedit.RegeditGame();
        GameTask.Init();
        // the console (GMConsole with the basic and expression commands) is made on first use
        GuiConsole console = GuiScreen.I().Console;
    }

    void Start()
    {
        UIMain.I().Show(true);
    }

    protected override void Update()
    {
        // a paused game (the revive screen) stands still; the app's own events and delays go on
        if (!isPause)
        {
            GameTask.runTime.Update();
            Scene.I().OnUpdate();
        }
        RealRunTime.TIME.Update();
        base.Update();
        UIText.I().OnUpdate();
        GuiScreen.I().Update();
    }

    void OnGUI()
    {
        GuiScreen.I().Render();
    }
}
