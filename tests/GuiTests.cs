/*
 * Drives the game's immediate-mode GUI on the host stub. GuiScreenDriver hands each frame's Update
 * and OnGUI to the GuiScreen singleton, and the tests advance time with Host.Step followed by
 * Host.GUIPass. They then read Host.drawn, whose entries look like "Kind x,y,w,h text". NewScreen
 * gives a test a fresh host and desktop, and Frame, Mouse and EditorFrames advance it. The tests
 * cover forms, modality, dragging and debug boxes, the console and its script variables, the
 * effect editor scene, GuiItem's content, and the C# script runner reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SKY;
using UnityEngine;
using Xunit;

// what the game does each frame: GuiScreen updates, then draws in the GUI pass
public class GuiScreenDriver : MonoBehaviour
{
    /// <summary>
    /// GuiScreen updates in the step and draws in the GUI pass, so a frame needs both before shown
    /// forms and clicks take effect.
    /// </summary>
    void Update() { GuiScreen.I().Update(); }
    void OnGUI() { GuiScreen.I().Render(); }
}

public class GuiTests
{
    /// <summary>
    /// The driver object is added after the new desktop is switched in, so the next Frame updates
    /// and draws that desktop.
    /// </summary>
    static void NewScreen()
    {
        // the forms that earlier tests left shown leave with their desktop
        for (int i = 0; i < GuiScreen.I().formCount; ++i)
        {
            GuiForm f = GuiScreen.I().GetForm(i);
            if (f.isShow) f.layer.Del(f);
        }
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        GuiDesktop.Switch(new GuiDesktop());
        new GameObject("gui").AddComponent<GuiScreenDriver>();
    }

    static void Frame()
    {
        // A quarter second per frame, which the timer check relies on: five frames make 1.25 s.
        Host.Step(0.25f);
        Host.GUIPass();
    }

    // the texts of the controls of a kind that the last GUI pass drew
    static List<string> Drawn(string kind)
    {
        // Split(' ', 3) keeps the text whole even when it holds spaces, since the kind and the
        // rect hold none.
        return Host.drawn.Where(d => d.StartsWith(kind + " ")).Select(d => d.Split(' ', 3)[2]).ToList();
    }

    static void Mouse(float x, float y, bool down)
    {
        // Host.mousePosition counts y up from the bottom, as Unity's Input does, while the GUI
        // rects count down from the top, so y is flipped. Each call is one frame with the button
        // held or released.
        Host.mousePosition = new Vector3(x, Host.screenHeight - y, 0);
        Host.mouseButtons[0] = down;
        Frame();
    }

    [Fact]
    public void FormsShowThroughQueuedEventsModalBlocksOthersWindowsDragByTheirRect()
    {
        NewScreen();
        // The form sits at (100,100) and ok's rect is relative to it, so ok covers (110,130) to
        // (190,150) on screen: (115,135) hits it and (250,200) misses. The drag rect is the form's
        // top 20 pixels.
        var a = new GuiForm { name = "a", showRect = new Rect(100, 100, 200, 150), dragRect = new Rect(0, 0, 200, 20) };
        var ok = new GuiButton { name = "ok", text = "ok", showRect = new Rect(10, 30, 80, 20) };
        int shows = 0, clicks = 0, ticks = 0;
        a.ShowEvent += f => shows++;
        ok.ClickEvent += b => clicks++;
        a.Add(ok);
        var tip = new GuiLabel();
        a.Add(tip, "tip");
        // tip already belongs to a, so a second form refuses it.
        Assert.False(new GuiForm().Add(tip));
        // Show is queued: two calls leave the form hidden until the next frame, and ShowEvent
        // fires once.
        a.Show();
        a.Show();
        Assert.False(a.isShow);
        Frame();
        Assert.True(a.isShow);
        Assert.Equal(1, shows);
        Assert.Same(a, GuiScreen.I().FindForm("a"));
        Assert.Same(a, GuiScreen.I().GetForm(a.id));
        Assert.Same(a, a.layer.Hit(new Vector2(150, 150)));
        Assert.Same(ok, a.layer.HitComponent(new Vector2(115, 135)));
        Assert.Null(a.layer.HitComponent(new Vector2(250, 200)));
        Host.Click(new Vector2(115, 135));
        Frame();
        Assert.Equal(1, clicks);

        var m = new GuiForm { name = "m", showRect = new Rect(400, 100, 100, 100) };
        // While m is modal, the click on a's button is not delivered and clicks stays 1; once m
        // hides, the click arrives again.
        m.ShowModal();
        Frame();
        Assert.Same(m, GuiDesktop.I().ModalForm());
        Host.Click(new Vector2(115, 135));
        Frame();
        Assert.Equal(1, clicks);
        m.Hide();
        Frame();
        Assert.Null(GuiDesktop.I().ModalForm());
        Host.Click(new Vector2(115, 135));
        Frame();
        Assert.Equal(2, clicks);

        // pressed in the drag rect the window follows the mouse, pressed below it stays
        Mouse(150, 105, true);
        // The press at y 105 lies inside the drag rect (100 to 120), and the move of (20,30) gives
        // (120,130). The later press at y 200 is below the moved drag rect (130 to 150), so that
        // move leaves the form where it is.
        Mouse(170, 135, true);
        Mouse(170, 135, false);
        Assert.Equal(new Rect(120, 130, 200, 150), a.showRect);
        Mouse(150, 200, true);
        Mouse(190, 240, true);
        Mouse(190, 240, false);
        Assert.Equal(new Rect(120, 130, 200, 150), a.showRect);

        // the timer fires every integral of frame time
        var t = new GuiTime { integral = 0.5f };
        t.TimeEvent += s => ticks++;
        a.Add(t);
        // Five frames of 0.25 s make 1.25 s, so a 0.5 s integral fires at 0.5 and at 1.0: two
        // ticks.
        for (int i = 0; i < 5; ++i)
            Frame();
        Assert.Equal(2, ticks);

        // debug boxes where the forms and controls are seen, the selected control's too
        var area = new GuiForm { name = "area", type = GuiForm.Type.Area, showRect = new Rect(500, 100, 100, 50) };
        area.Show();
        // With GuiDebug as the editor, the click at (135,165) selects ok at its dragged place
        // (130,160), and its box carries the selection label.
        GuiScreen.editor = new GuiDebug();
        Mouse(135, 165, true);
        Mouse(135, 165, false);
        GuiScreen.editor = null;
        Assert.Contains("Box 120,130,200,150 GuiForm:a-" + a.id, Host.drawn);
        Assert.Contains("Box 130,160,80,20 GuiButton:ok-0", Host.drawn);
        Assert.Contains("Box 500,100,100,50 GuiForm:area-" + area.id, Host.drawn);
        Assert.Contains("Box 130,160,80,20 [控件:SKY.GuiButton-ok] 130,160,80,20", Host.drawn);

        // a list's row and a plain form's control are selected and boxed where they are drawn
        var rows = new GuiList { showRect = new Rect(10, 10, 80, 40), unitSize = new Vector2(80, 15) };
        rows.Add(new GuiLabel { name = "r0" });
        rows.Add(new GuiLabel { name = "r1" });
        area.Add(rows);
        // A None-type form with no rect has its label boxed at the label's own rect, (700,300).
        var plain = new GuiForm { name = "plain", type = GuiForm.Type.None };
        plain.Add(new GuiLabel { name = "tip", showRect = new Rect(700, 300, 60, 20) });
        plain.Show();
        GuiScreen.editor = new GuiDebug();
        Mouse(520, 130, true);
        Assert.Contains("Box 510,125,80,15 [控件:SKY.GuiLabel-r1] 510,125,80,15", Host.drawn);
        // The button is released first, so the next press is a new click, and that click selects
        // tip.
        Mouse(710, 310, false);
        Mouse(710, 310, true);
        GuiScreen.editor = null;
        Assert.Contains("Box 700,300,60,20 [控件:SKY.GuiLabel-tip] 700,300,60,20", Host.drawn);
    }

    [Fact]
    public void ConsoleRunsTheTypedLineAndEvalKeepsVariables()
    {
        NewScreen();
        GuiConsole console = GuiScreen.I().Console;
        // (900,625) toggles the console and is clicked again at the end to close it. (20,580)
        // focuses the input line, and each Frame after Host.Type runs the typed line.
        Host.Click(new Vector2(900, 625));
        Frame();
        Host.Click(new Vector2(20, 580));
        foreach (string line in new[] { "eval_clear", "eval 1+2*3", "ft e", "nothing" })
        {
            Host.Type(line);
            Frame();
        }
        Frame();
        // Eleven lines are printed but only the last ten are drawn, so the echo of eval_clear has
        // scrolled off. ft e lists the e group from e3 down.
        Assert.Equal(new[] { "> eval 1+2*3", "7", "> ft e", "\te3|eval_list 输出表达式的所有临时变量", "\te2|eval_get 获得表达式指定的临时变量,参数:变量名称",
            "\te1|eval_clear 清空表达式临时变量", "\te0|eval 计算表达式", "共找到4条", "> nothing", "指令未找到:nothing 请使用find查找指令" }, Drawn("Label"));

        // SetValue writes a into the same variable store the console's eval reads, so "a * b"
        // gives 4 * 5 = 20.
        Script("SetValue", "a", 4);
        foreach (string line in new[] { "eval int b = a + 1; b", "eval a * b", "eval_get b", "eval_list", "eval_clear", "eval_list" })
        {
            Host.Type(line);
            Frame();
        }
        Frame();
        Assert.Equal(new[] { "5", "> eval a * b", "20", "> eval_get b", "5", "> eval_list", "a=4", "b=5", "> eval_clear", "> eval_list" }, Drawn("Label"));
        // a script with no value prints null; after eval_clear eval_get finds nothing, and later variables are kept
        foreach (string line in new[] { "eval_get b", "eval int c = 1;", "eval_get c" })
        {
            Host.Type(line);
            Frame();
        }
        Frame();
        Assert.Equal(new[] { "> eval_get b", "null", "> eval int c = 1;", "null", "> eval_get c", "1" }, Drawn("Label").TakeLast(6));
        Host.Click(new Vector2(900, 625));
        Frame();
    }

    // the editor's list rows: buttons of the list's column
    static List<string> Rows()
    {
        // Rows are the buttons whose rect starts at x 10 with y 150 or more; the editor's buttons
        // above them are left out.
        return Host.drawn.Select(d => d.Split(' ', 3)).Where(d => d[0] == "Button" && d[1].StartsWith("10,")
            && float.Parse(d[1].Split(',')[1]) >= 150).Select(d => d[2]).ToList();
    }

    static void EditorFrames(float seconds, float x = -1, float y = -1)
    {
        // A negative x means no click. The frames are 1/30 s each, as in GameWorld.Run.
        if (x >= 0)
            Host.Click(new Vector2(x, y));
        for (float t = 0; t < seconds - 0.001f; t += GameWorld.FRAME)
        {
            Host.Step(GameWorld.FRAME);
            Host.GUIPass();
        }
    }

    static void Type(float x, float y, string text)
    {
        // 0.03 s is less than one 1/30 s frame, so each call runs exactly one frame: click, frame,
        // type, frame.
        EditorFrames(0.03f, x, y);
        Host.Type(text);
        EditorFrames(0.03f);
    }

    [Fact]
    public void EffectEditorListsFiltersPlaysSavesAndOrbits()
    {
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        UserSave.folder = Path.Combine(Path.GetTempPath(), "gui-editor-" + Guid.NewGuid());
        GuiDesktop.Switch(new GuiDesktop());
        Host.LoadScene("editor");
        EditorFrames(0.1f);
        Transform root = GameObject.Find("EffectEditor").transform, camera = GameObject.Find("Main Camera").transform;
        // At first the list holds every effect of TableEffect as "id name", in table order.
        Assert.Equal(Enumerable.Range(0, TableEffect.childCount).Select(i => TableEffect.GetChild(i).id + " " + TableEffect.GetChild(i).name), Rows());

        Type(20, 60, "炮台");
        EditorFrames(0.1f, 20, 20);
        Assert.Equal(new[] { "1 炮台出现", "2 炮台出现完毕" }, Rows());
        EditorFrames(0.1f, 20, 110);
        Assert.Empty(Rows());
        EditorFrames(0.1f, 20, 110);
        // This click selects the effect with id 2. It fills the id, name and text fields, with '&'
        // shown as line breaks, and starts a preview named "editor 1" under the root, which is
        // gone a second later.
        EditorFrames(0.1f, 20, 190);
        Assert.Contains("TextField 650,50,300,30 2", Host.drawn);
        Assert.Contains("TextField 650,130,300,30 炮台出现完毕", Host.drawn);
        Assert.Contains("TextArea 650,210,300,300 " + TableEffect.GetChild(1).text.Replace('&', '\n'), Host.drawn);
        Assert.Equal("editor 1", root.GetChild(0).name);
        EditorFrames(1);
        Assert.Equal(0, root.childCount);

        Type(660, 60, "x");
        // With the id field set to x, the click at (660,530) adds a row with id 0 and the selected
        // effect's name.
        EditorFrames(0.1f, 660, 530);
        Assert.Equal(new[] { "0 炮台出现完毕", "1 炮台出现", "2 炮台出现完毕" }, Rows());

        // with 循环 checked the preview stays until the next play
        EditorFrames(0.1f, 840, 530);
        EditorFrames(2, 750, 530);
        Assert.Equal("editor 2", root.GetChild(0).name);
        EditorFrames(0.1f, 750, 530);
        // Playing again replaces the preview: the root still has one child, now named editor 3.
        Assert.Equal(1, root.childCount);
        Assert.Equal("editor 3", root.GetChild(0).name);

        EditorFrames(0.1f, 930, 530);
        // (930,530) shows TokenGame's help text, and a second click hides it.
        Assert.Contains("TextArea 130,10,700,620 " + TokenGame.I().helpText(), Host.drawn);
        EditorFrames(0.1f, 930, 530);
        Assert.DoesNotContain(Host.drawn, d => d.StartsWith("TextArea 130"));

        // right-drag turns the root, the pitch stops at 90; the wheel moves the camera toward it
        Host.mouseButtons[1] = true;
        foreach (float[] axes in new[] { new[] { 2f, 2 }, new[] { 0f, 10 }, new[] { 0f, -1 } })
        {
            Host.axes["Mouse X"] = axes[0];
            Host.axes["Mouse Y"] = axes[1];
            EditorFrames(0.03f);
            // Yaw turns 15 degrees per unit of Mouse X, so 2 gives 30.
            if (axes[1] == 2)
                Assert.Equal(30, root.localEulerAngles.y, 2);
        }
        Host.mouseButtons[1] = false;
        // Pitch moves to -30, would reach -180 but stops at -90, then -1 brings it back to -75,
        // which Unity reports as 285.
        Assert.Equal(285, root.localEulerAngles.x, 2);
        float distance = Vector3.Distance(camera.position, root.position);
        // A scroll of 0.1 brings the camera 3 units nearer the root.
        Host.axes["Mouse ScrollWheel"] = 0.1f;
        EditorFrames(0.03f);
        Host.axes["Mouse ScrollWheel"] = 0;
        Assert.Equal(distance - 3, Vector3.Distance(camera.position, root.position), 2);
        // The button at (310,20) resets the root's rotation.
        EditorFrames(0.1f, 310, 20);
        Assert.Equal(Vector3.zero, root.localEulerAngles);
    }

    [Fact]
    public void GuiItemRebuildsContentAndAppliesColoursWhenRead()
    {
        NewScreen();
        var item = new GuiItem { text = "a" };
        // data is rebuilt after a property changes: once tooltip is set, it is a new GUIContent
        // holding both the text and the tooltip.
        GUIContent first = item.data;
        item.tooltip = "t";
        Assert.NotSame(first, item.data);
        Assert.Equal("a", item.data.text);
        Assert.Equal("t", item.data.tooltip);
        GUI.contentColor = Color.white;
        item.textColor = Color.red;
        item.isEnabled = false;
        // Setting textColor and isEnabled changes nothing yet; reading data applies them to
        // GUI.contentColor and GUI.enabled.
        Assert.Equal(Color.white, GUI.contentColor);
        Assert.Equal("a", item.data.text);
        Assert.Equal(Color.red, GUI.contentColor);
        Assert.False(GUI.enabled);
        // GUI.enabled is global GUI state, so it is set back for what follows.
        GUI.enabled = true;
        item.Load("no/such/image");
        // A missing image leaves image null instead of failing.
        Assert.Null(item.data.image);

        var items = new GuiItemArray();
        // SetText grows the array to reach index 1. Setting count to 0 and then to 3 gives three
        // entries whose text is "".
        items.SetText(1, "x");
        Assert.Equal("x", items.data[1].text);
        items.count = 0;
        items.count = 3;
        Assert.Equal(3, items.data.Length);
        Assert.Equal("", items.data[1].text);
        items.Load(2, "no/such/image");
        Assert.Null(items.data[2].image);
    }

    // SKY.CSharpScript is internal to the game
    static object Script(string name, params object[] args)
    {
        // The TargetInvocationException is unwrapped so the tests see the script's own exception
        // type and message.
        try { return typeof(GMConsole).Assembly.GetType("SKY.CSharpScript").GetMethod(name).Invoke(null, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    [Fact]
    public void CSharpScriptKeepsVariablesUntilClearedAndBuildsFiles()
    {
        Script("ClearValue");
        // Eval and Execute return the script's value, and a bare declaration returns null. Its
        // variable stays for later calls until ClearValue.
        Assert.Equal(7, Script("Eval", "1+2*3"));
        Script("SetValue", "a", 5);
        Assert.Equal(10, Script("Execute", "a*2"));
        Assert.Null(Script("Execute", "int b = a + 1;"));
        Assert.Equal(6, Script("Eval", "b"));
        Script("ClearValue");
        Assert.ThrowsAny<Exception>(() => Script("Execute", "a"));

        // Built classes outlive ClearValue: Calc.Twice still works at the end, after the variables
        // are cleared.
        Script("BuildFile", "calc.cs", "class Calc { public static int Twice(int x) { return 2 * x; } }");
        Assert.Equal(8, Script("Execute", "Calc.Twice(4)"));
        string dir = Path.Combine(Path.GetTempPath(), "gui-project-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        // files that use each other, in any order
        File.WriteAllText(Path.Combine(dir, "a.cs"), "using System.Linq;\nclass PA { public static int V = PB.V.Sum(); }");
        File.WriteAllText(Path.Combine(dir, "sub", "b.cs"), "using System.Linq;\nclass PB { public static int[] V = { 1, 2 }; public static int W() { return PA.V + Calc.Twice(2); } }");
        // BuildProject takes the folder's files, subfolders included, in any order, and they may
        // use Calc from the earlier build. PA.V is 1 + 2 = 3 and PB.W() is 3 + 4 = 7, so the sum
        // is 10.
        Script("BuildProject", dir);
        Assert.Equal(10, Script("Execute", "PA.V + PB.W()"));
        // A syntax error throws a plain Exception; Assert.Throws requires that exact type.
        Assert.Throws<Exception>(() => Script("BuildFile", "bad.cs", "class {"));
        // a file that parses but does not compile is refused at build, its line named, and later scripts work
        Assert.StartsWith("nosuch.cs(2,44): error CS0103", Assert.Throws<Exception>(() => Script("BuildFile", "nosuch.cs", "using System;\nclass Bad { public static int F() { return nosuch; } }")).Message);
        Assert.Equal(4, Script("Eval", "2 + 2"));
        Script("ClearValue");
        Assert.Equal(8, Script("Execute", "Calc.Twice(4)"));
        Directory.Delete(dir, true);
    }
}
