using SKY;
using UnityEngine;
using Xunit;

// The game's start as the host runs it: the layout loaded, the menu, the GM console, a new game.
public class GameStartTests
{
    // the main menu shown again (a fight of another test may run)
    static NGuiForm Menu()
    {
        GameWorld.Start();
        if (Player.I().isFight) Player.I().ShowMain();
        GameWorld.Run(0.5f);
        return NGuiForm.FindForm("Main");
    }

    [Fact]
    public void StartLoadsTheGameAndTheMenuStartsAFight()
    {
        NGuiForm menu = Menu();
        Assert.Equal("360", Config.I().Read("关卡", "旋转速度"));
        Assert.NotNull(TableTask.Get(1));
        Assert.NotNull(TokenGame.I().Parse("加血(1)"));
        Assert.True(menu.isShow);

        // the first game of the save is the tutorial
        UserSave.I().Write("game", "playCount", "0");
        UICamera.Click(menu.Find("btnStart").gameObject);
        GameWorld.Run(3);
        Assert.False(menu.isShow);
        Assert.True(Player.I().isFight);
        Assert.True(UIFight.I().isShow);
        Assert.Equal(0u, GameTask.tableId);

        // back to the menu, as the report does; the next game starts at stage 1
        Menu();
        Assert.True(menu.isShow);
        Assert.False(UIFight.I().isShow);
        UICamera.Click(menu.Find("btnStart").gameObject);
        GameWorld.Run(3);
        Assert.Equal(1u, GameTask.tableId);
        Menu();
    }

    [Fact]
    public void ConsoleOpensByItsButtonAndRunsATypedCommandOnEnter()
    {
        GameWorld.Start();
        Host.Click(new Vector2(Host.screenWidth - 60, Host.screenHeight - 20));
        GameWorld.Run(GameWorld.FRAME);
        Assert.Contains(Host.drawn, d => d.StartsWith("Window") && d.EndsWith("控制台"));

        Host.Click(new Vector2(20, Host.screenHeight - 60));
        Assert.EndsWith("> eval 1+2\n3", Typed("eval 1+2"));
        Assert.EndsWith("\tb0|find|f 查找控制台指令(无参时显示所有指令),参数:要查找的字符串\n共找到3条", Typed("ft b"));
        Assert.EndsWith("> nothing\n指令未找到:nothing 请使用find查找指令", Typed("nothing"));
    }

    // the console's lines after a typed command and Enter
    static string Typed(string cmd)
    {
        Host.Type(cmd);
        GameWorld.Run(2 * GameWorld.FRAME);
        return string.Join("\n", Host.drawn.FindAll(d => d.StartsWith("Label")).ConvertAll(d => d.Substring(d.IndexOf(' ', 6) + 1)));
    }

    [Fact]
    public void NewPlayerWaitsCountsTheGameMovesTheCameraAndLoadsTaskOne()
    {
        Menu();
        UserSave.I().Write("game", "playCount", "0");
        Player.I().NewPlayer();
        GameWorld.Run(0.1f);
        NGuiForm waiting = NGuiForm.FindForm("Waiting");
        Assert.True(waiting.isShow);
        Assert.Equal("1", UserSave.I().Read("game", "playCount"));
        int hint = Hint(waiting);

        GameWorld.Run(1.2f);
        Assert.True(UIFight.I().isShow);
        Assert.False(waiting.isShow);
        Assert.Equal(1u, GameTask.tableId);
        Assert.Equal(1, Scene.sceneRoot.childCount);
        Assert.Equal(Define.ENTER_GAME_SIZE, Scene.fightCamera.orthographicSize);
        GameWorld.Run(Define.ENTER_GAME_TIME + Define.ENTER_GAME_RESTORE_TIME + 0.2f);
        Assert.Equal(10, Scene.fightCamera.orthographicSize);

        // the first game's hints come in turn, each second while it waits
        UIWaiting.I().Show();
        hint = Hint(waiting);
        GameWorld.Run(1.1f);
        Assert.Equal((hint + 1) % 3, Hint(waiting));
        UIWaiting.I().Hide();
        Menu();
    }

    // the one hint shown
    static int Hint(NGuiForm waiting)
    {
        int shown = -1;
        for (int i = 0; i < 3; i++)
        {
            if (waiting.Find("hint" + (i + 1)).gameObject.activeSelf)
            {
                Assert.Equal(-1, shown);
                shown = i;
            }
        }
        return shown;
    }
}
