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
    // the game waits on the player (the revive screen): the player's turret does not work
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
        // paused (the revive screen), the game's time and field stand still; the app's delays and the UI go on
        if (!isPause) GameTask.runTime.Update();
        RealRunTime.TIME.Update();
        base.Update();
        if (!isPause) Scene.I().OnUpdate();
        UIText.I().OnUpdate();
        GuiScreen.I().Update();
    }

    void OnGUI()
    {
        GuiScreen.I().Render();
    }
}
