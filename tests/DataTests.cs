/*
 * Integration tests over the game's data layer and runtime services. Each test calls NewWorld
 * first, which resets the host and points resources at the test folder. It then builds the game
 * database in a fresh save folder, loads the effect table and creates the RPGApp object that
 * raises per-frame events. Run advances time in 0.1 s host steps, which drives delays, app events,
 * animal movement and effects. TableDataTest is a record type of the tests' own, created as a
 * SQLite table to check how each field type is filled from its column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SKY;
using UnityEngine;
using Xunit;

// a table of the test's own, for the rules of reading columns
public class TableDataTest : TableRecordTemplate<TableDataTest, string>
{
    public int count;
    public float speed;
    public bool isOn;
    public string[] names;
    /// <summary>
    /// Filled from a formula column; "2*(1+2)" evaluates to 6.
    /// </summary>
    public Express hp;
    /// <summary>
    /// Built from text naming a token with arguments; an empty column leaves it null.
    /// </summary>
    public TokenBase token;
    /// <summary>
    /// A ';'-separated column gives one token per part, and an empty column gives an empty array.
    /// </summary>
    public TokenBase[] tokens;
    /// <summary>
    /// Holds another row's id and resolves to the same instance that Get returns.
    /// </summary>
    public TableDataTest next;
    /// <summary>
    /// Comma-separated ids become row references in column order, including a row's reference to
    /// itself.
    /// </summary>
    public List<TableDataTest> links;
}

public class DataTests
{
    /// <summary>
    /// Static because the RPGApp.UpdateEvent subscription outlives each test. It ensures
    /// GameTask.runTime.Update is subscribed once, since a second subscription would advance the
    /// game clock twice a frame.
    /// </summary>
    static bool _stepGame;

    // a fresh world, a database built in a new save folder, the app that runs delays and the game clock
    static void NewWorld()
    {
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        UserSave.folder = Path.Combine(Path.GetTempPath(), "sky-data-" + Guid.NewGuid().ToString("N"));
        // Builds game.db in the new save folder; TableBuiltFromSqlLoadsAndSaves checks that the
        // file exists there.
        Singleton<SqliteDB>.Instance.Load("game.db", true);
        TableEffect.Table().LoadTable(true, null);
        new GameObject("app").AddComponent<RPGApp>();
        // the game clock steps each frame, as App steps it
        if (!_stepGame) RPGApp.UpdateEvent += () => GameTask.runTime.Update();
        // Set after the subscription, so later NewWorld calls skip it.
        _stepGame = true;
    }

    static void Run(float seconds)
    {
        // Rounds seconds*10 to a whole number of 0.1 s steps, so 0.8 gives 8 steps and 1.2 gives
        // 12.
        for (int i = 0; i < (int)Math.Round(seconds * 10); i++) Host.Step(0.1f);
    }

    [Fact]
    public void DelayActionAfterTimeOnItsRunTimeAndAfterFrames()
    {
        NewWorld();
        // as Scene.CameraNear: the game stands still, the delay counts real time
        Time.timeScale = 0;
        int done = 0;
        // RealRunTime.TIME makes the delay count unscaled time, so it fires even with timeScale 0.
        // It has not fired after 0.8 s, fires once by 1.2 s, and does not fire again.
        DelayAction.Exec(1f, () => done++, RealRunTime.TIME);
        Run(0.8f);
        Assert.Equal(0, done);
        Run(0.4f);
        Assert.Equal(1, done);
        Run(1f);
        Assert.Equal(1, done);

        // as GameTask: on the third update of its manager
        DelayAction.ExecFrame(3, () => done++, null, GameTask.tokenInstance);
        // The action runs on the third OnUpdate, not before, and afterwards the manager holds
        // nothing.
        GameTask.tokenInstance.OnUpdate();
        GameTask.tokenInstance.OnUpdate();
        Assert.Equal(1, done);
        GameTask.tokenInstance.OnUpdate();
        Assert.Equal(2, done);
        Assert.True(GameTask.tokenInstance.isEmpty);
    }

    [Fact]
    public void RPGAppEventsByFrameAndRealTimeAndCoroutines()
    {
        NewWorld();
        Time.timeScale = 0;
        int frames = 0, ticks = 0;
        Action frame = () => frames++, tick = () => ticks++;
        // Over ten 0.1 s steps UpdateEvent fires once a frame, giving 10. Update200Event fires 5
        // times, once per 0.2 s, even with timeScale 0. The coroutine adds 3 more, one per frame.
        RPGApp.UpdateEvent += frame;
        RPGApp.Update200Event += tick;
        RPGApp.StartCoroutine(Count(() => frames++));
        Run(1f);
        // Removed before asserting because the events are static and would keep counting in later
        // tests.
        RPGApp.UpdateEvent -= frame;
        RPGApp.Update200Event -= tick;
        Assert.Equal(10 + 3, frames);
        Assert.Equal(5, ticks);
    }

    /// <summary>
    /// Calls act once a frame for three frames.
    /// </summary>
    static System.Collections.IEnumerator Count(Action act)
    {
        for (int i = 0; i < 3; i++)
        {
            act();
            yield return null;
        }
    }

    /// <summary>
    /// Instantiates the animal prefab from resources and sets its end-of-route and click behaviour.
    /// The single down pose carries a clip named 叫声, which the click test later looks up by that
    /// name.
    /// </summary>
    static MoveAnimal NewAnimal(bool pingPong, MoveAnimal.DownOver over)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("model/animal"));
        var animal = go.GetComponent<MoveAnimal>();
        animal.isPingPong = pingPong;
        animal.downOver = over;
        animal.downPose = new[] { new MoveAnimal.DownPose { pose = "down", sound = new AudioClip { name = "叫声", length = 1 } } };
        return animal;
    }

    [Fact]
    public void MoveAnimalWalksSleepsAndTakesAClick()
    {
        NewWorld();
        // A main camera at z=-10 lets Click turn an animal's world position into a screen point.
        var cam = new GameObject("camera").AddComponent<Camera>();
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        MoveAnimal pingPong = NewAnimal(true, MoveAnimal.DownOver.None);
        MoveAnimal repeat = NewAnimal(false, MoveAnimal.DownOver.Destroy);
        var anim = pingPong.GetComponent<Animation>();
        // enabled again: the route taken again, not twice
        repeat.gameObject.SetActive(false);
        repeat.gameObject.SetActive(true);

        // 1.2 s at 5 a second along a route of 5: back at 4 (ping-pong) or again at 1 (repeat)
        Run(1.2f);
        // At 5 units a second, 1.2 s covers 6 units of a route 5 long. The ping-pong animal
        // reaches the end and comes 1 back, to distance 4; the repeat one wraps round to distance
        // 1. Both lie along (0.8,0.6), so (3.2,2.4) is distance 4 and (0.8,0.6) is distance 1.
        AssertNear(new Vector3(3.2f, 2.4f, 0), pingPong.transform.position);
        AssertNear(new Vector3(0.8f, 0.6f, 0), repeat.transform.position);
        // LookY: turned about Y only, though the route climbs
        Assert.Equal(0, repeat.transform.eulerAngles.x, 3);
        Assert.Equal(90, repeat.transform.eulerAngles.y, 3);
        Assert.True(anim["walk"].time > 0);

        // a click: destroyed after downTime (Destroy)
        Click(cam, repeat);
        Run(0.3f);
        // Counting the 0.1 s step inside Click, the animal is alive 0.4 s after the press and gone
        // at 0.7 s.
        Assert.True(repeat);
        Run(0.3f);
        Assert.False(repeat);

        // after moveTime (2 s) it sleeps for sleepTime (1 s), then walks on
        Run(0.5f);
        // Elapsed time here is 1.2 + 0.1 + 0.6 + 0.5 = 2.4 s, inside the 2 to 3 s sleep. At 2.9 s
        // it has not moved, and by 3.9 s it walks again.
        Vector3 sleepPos = pingPong.transform.position;
        float sleepAt = anim["sleep"].time;
        Run(0.5f);
        Assert.Equal(sleepPos, pingPong.transform.position);
        Assert.True(anim["sleep"].time > sleepAt);
        Run(1f);
        Assert.NotEqual(sleepPos, pingPong.transform.position);

        // a click plays the down pose once and its sound, then it rests (None)
        Click(cam, pingPong);
        Assert.Equal(WrapMode.Once, anim["down"].wrapMode);
        Assert.Same(pingPong.downPose[0].sound, GameObject.Find("叫声").GetComponent<AudioSource>().clip);
        Vector3 downPos = pingPong.transform.position;
        float sleepTime = anim["sleep"].time;
        // 0.7 s after the click it has not moved, its sleep clip advances, and it still exists.
        Run(0.7f);
        Assert.Equal(downPos, pingPong.transform.position);
        Assert.True(anim["sleep"].time > sleepTime);
        Assert.True(pingPong);
    }

    /// <summary>
    /// Puts the mouse over the animal and holds the left button for one 0.1 s host step, so a
    /// single press is seen.
    /// </summary>
    static void Click(Camera cam, MoveAnimal animal)
    {
        Host.mousePosition = cam.WorldToScreenPoint(animal.transform.position);
        Host.mouseButtons[0] = true;
        Host.Step(0.1f);
        Host.mouseButtons[0] = false;
    }

    /// <summary>
    /// Compares within 0.01 units, for positions reached through float motion.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void EffectsAppearFollowEndOrLoop()
    {
        NewWorld();
        var monster = new GameObject("monster").AddComponent<MonsterObj>();
        monster.transform.position = new Vector3(1, 2, 0);

        // 3 (跟随, 1 s) follows the monster and ends; 1000 (0.5 s) looped stays where it began
        Effect follow = monster.EffectOnce("3");
        // The second argument makes the 0.5 s effect loop instead of ending.
        Effect loop = monster.EffectOnce("1000", true);
        // The table's first param names the follow mode.
        Assert.Equal("跟随", follow.table.param[0]);
        AssertNear(new Vector3(1, 2, 0), follow.trans.position);
        monster.transform.position = new Vector3(5, 0, 0);
        // After the monster moves, the following effect has moved with it and the looped one stays
        // where it began.
        Run(0.5f);
        AssertNear(new Vector3(5, 0, 0), follow.trans.position);
        AssertNear(new Vector3(1, 2, 0), loop.trans.position);
        // At 1.2 s the 1 s effect is gone and the looped one remains; after Release it is gone
        // once the next step has run.
        Run(0.7f);
        Assert.False(follow);
        Assert.True(loop);
        loop.Release();
        Host.Step(0.1f);
        Assert.False(loop);
        // An empty id and an unknown id both return null.
        Assert.Null(monster.EffectOnce(""));
        Assert.Null(EffectTool.PlayOnce("999", Vector3.zero));

        // EffectTool: under the parent, or at the position, ending after its time
        var parent = new GameObject("parent").transform;
        Effect child = EffectTool.PlayOnce("1000", new Vector3(0, 1, 0), false, parent);
        Assert.Same(parent, child.trans.parent);
        bool finished = false;
        // This overload calls the callback when the effect ends.
        Effect once = EffectTool.PlayOnce("1", new Vector3(2, 2, -5), e => finished = true);
        AssertNear(new Vector3(2, 2, -5), once.trans.position);
        // Moving the parent carries the child with it: its (0,1,0) offset becomes (3,1,0).
        parent.position = new Vector3(3, 0, 0);
        Host.Step(0.1f);
        AssertNear(new Vector3(3, 1, 0), child.trans.position);
        // By 0.6 s both effects have ended and the callback has run.
        Run(0.5f);
        Assert.False(child);
        Assert.False(once);
        Assert.True(finished);
    }

    [Fact]
    public void TableBuiltFromSqlLoadsAndSaves()
    {
        NewWorld();
        // The database file is created inside the save folder set by NewWorld.
        Assert.True(File.Exists(Path.Combine(UserSave.folder, "game.db")));
        Assert.Equal(4, TableEffect.childCount);
        Assert.Equal("子弹击中", TableEffect.Get(1000).name);
        Assert.Equal(0.5f, TableEffect.Get(1000).time);
        Assert.Equal((uint)1, TableEffect.GetChild(0).id);
        Assert.Null(TableEffect.Get(99));
        // GetDefault falls back to the first row when the id is missing.
        Assert.Same(TableEffect.GetChild(0), TableEffect.GetDefault(99));

        // as the effect editor: save replaces 1000 and adds 7, the reload shows both, a reopen keeps them
        TableEffect.Save(1000, "击中", "prefab=effect/hit&time=2&param=跟随");
        // Fields are written as name=value pairs joined by '&'.
        TableEffect.Save(7, "新的", "time=1");
        // The database and the table are loaded again, so the asserts below read what was saved.
        Singleton<SqliteDB>.Instance.Load("game.db", true);
        TableEffect.Table().LoadTable(true, null);
        Assert.Equal(5, TableEffect.childCount);
        Assert.Equal("击中", TableEffect.Get(1000).name);
        Assert.Equal(2f, TableEffect.Get(1000).time);
        Assert.Equal("跟随", TableEffect.Get(1000).param[0]);
        // A field absent from the saved text reads as an empty string.
        Assert.Equal("", TableEffect.Get(7).prefab);
    }

    [Fact]
    public void ColumnsReadByFieldType()
    {
        NewWorld();
        // Registers the game's tokens so the token columns can be parsed.
        TokenRegedit.RegeditGame();
        var cmd = Singleton<SqliteDB>.Instance.db.CreateCommand();
        // Creates a table named after the record type, with one column per field, and inserts a
        // full row "a" through parameters; a second insert then adds row "b" with only its id.
        cmd.CommandText = "CREATE TABLE TableDataTest (id TEXT, count INTEGER, speed REAL, isOn INTEGER, names TEXT, hp TEXT, token TEXT, tokens TEXT, next TEXT, links TEXT);" +
            "INSERT INTO TableDataTest VALUES ($id, $count, $speed, $isOn, $names, $hp, $token, $tokens, $next, $links);";
        string[] row = { "a", "3", "1.5", "1", "x,y", "2*(1+2)", "状态点击(1,e)", "状态点击(1);状态点击(2)", "b", "b,a" };
        string[] names = { "$id", "$count", "$speed", "$isOn", "$names", "$hp", "$token", "$tokens", "$next", "$links" };
        for (int i = 0; i < names.Length; i++) cmd.Parameters.AddWithValue(names[i], row[i]);
        cmd.ExecuteNonQuery();
        cmd.Parameters.Clear();
        cmd.CommandText = "INSERT INTO TableDataTest (id) VALUES ('b')";
        cmd.ExecuteNonQuery();
        // Loading after both inserts lets "a" link to "b" and to itself.
        TableDataTest.Table().LoadTable(true, null);

        TableDataTest a = TableDataTest.Get("a"), b = TableDataTest.Get("b");
        Assert.Equal(3, a.count);
        Assert.Equal(1.5f, a.speed);
        Assert.True(a.isOn);
        Assert.Equal(new[] { "x", "y" }, a.names);
        Assert.Equal(6, AttrValue.Calc(a.hp));
        Assert.IsType<TokenStateClickToken>(a.token);
        Assert.Equal(2, a.tokens.Length);
        Assert.Same(b, a.next);
        Assert.Equal(new[] { b, a }, a.links);
        // empty columns: zero, false, empty lists, no token, no link
        Assert.Equal(0, b.count);
        Assert.False(b.isOn);
        Assert.Empty(b.names);
        Assert.Empty(b.tokens);
        Assert.Null(b.token);
        Assert.Null(b.next);
    }

    [Fact]
    public void GameTablesReadTheirRows()
    {
        NewWorld();
        TokenRegedit.RegeditGame();
        // a stage: its tokens, the loop from config
        Assert.IsType<TokenTaskCreateMonster>(TableTask.Get(1).tokenCreate[0]);
        // Row 3 has two order tokens.
        Assert.Equal(2, TableTask.Get(3).tokenOrder.Length);
        Assert.Equal(new Vector2(5, 2), TableTask.LOOP_TASK_ID);
        // play from 1 to the loop: two stages, the boss, ground → fly → ground (the formation), each stage there
        string chain = "";
        for (uint id = 1; id <= TableTask.LOOP_TASK_ID.x; id++)
        {
            TableTask t = TableTask.Get(id);
            // Each stage gets one letter, tested in order: F for a fly stage, B for one with a
            // boss, P when the first creator is a phalanx, else G.
            chain += t.isFly ? "F" : !string.IsNullOrEmpty(t.boss) ? "B" : t.tokenCreate[0] is TokenTaskCreatePhalanx ? "P" : "G";
        }
        Assert.Equal("GGBFP", chain);
        Assert.Same(AngleObj.model, TableMonster.Get("大王").angleObj);
        // formulas: cost by level, times of a state
        TableSkill gun = TableSkill.Get("机枪");
        Assert.Equal(20, gun.GetNeedMoney(2));
        Assert.Equal("机枪2", gun.GetWeapon(9));
        Assert.Equal(3f, TableState.Get("复活无敌").GetTime(null));
        // prices "数量,货币类型", linked levels
        Assert.Equal(UIPrice.Kind.Battery, UIPrice.Parse("2*5,3").kind);
        // A product as the count is evaluated, 2*5 = 10. The kind asserted above comes from the
        // part after the comma.
        Assert.Equal(10, UIPrice.Parse("2*5").price);
        TableBattery b = TableBattery.Get("骨头战士1");
        Assert.NotNull(b.createPrice);
        // The first level is its own root, and it shares its createMaxInfo instance with its
        // levelUpNext row. The chain ends at 骨头战士5.
        Assert.Same(b, b.rootTable);
        Assert.Same(b.createMaxInfo, TableBattery.Get(b.levelUpNext).createMaxInfo);
        Assert.Equal("骨头战士5", b.GetTableMax().id);
        // One piece short of pieceNum is not enough to level up.
        Assert.False(b.isLeaveUp(new UISave.Battery { piece = b.pieceNum - 1 }));
        Assert.Null(TableFly.GetTeam("无"));
    }

    [Fact]
    public void AttrValueChangesAttrData()
    {
        var attr = new AttrData(26u);
        // A fresh AttrData reads MOVE_SCALE as 1.
        Assert.Equal(1f, attr[Attr.MOVE_SCALE]);
        attr.set(Attr.HARM_SENOND, 3);
        // With level 3 and these starting values, the four parts apply in order. HP_MAX = 3*2 = 6
        // and HARM_SENOND = 3+1+3 = 7. MOVE_SPEED = 4-6 = -2 and MOVE_SCALE = 1*0.5 = 0.5.
        attr.set(Attr.MOVE_SPEED, 4);
        // set, add, take, multiply, in order; level from the param
        AttrValue.Parse("HP_MAX=level*2;HARM_SENOND+1+level;MOVE_SPEED-6;MOVE_SCALE*0.5").CalcAttr(attr, new AttrParam(null, null, 3));
        Assert.Equal(6, attr.get(Attr.HP_MAX));
        Assert.Equal(7, attr.get(Attr.HARM_SENOND));
        Assert.Equal(0.5f, attr[Attr.MOVE_SCALE]);
        // CalcFinal raises the negative speed to 0.
        attr.CalcFinal();
        Assert.Equal(0, attr.get(Attr.MOVE_SPEED));
        // Setting HP to 10 with HP_MAX as the limit caps it at 6.
        attr.set(Attr.HP, 10, Attr.HP_MAX);
        Assert.Equal(6, attr.get(Attr.HP));
        var copy = new AttrData(26u);
        // Copy carries the values across, and Reset clears them to 0.
        copy.Copy(attr);
        Assert.Equal(6, copy.get(Attr.HP));
        copy.Reset();
        Assert.Equal(0, copy.get(Attr.HP));
    }

    [Fact]
    public void EncryptIntKeepsItsValue()
    {
        // The default value must read as 0, and each value round-trips through the conversions,
        // including a negative and int.MaxValue.
        Assert.Equal(0, (int)default(EncryptInt));
        foreach (int v in new[] { 0, 7, -30, int.MaxValue })
        {
            EncryptInt e = v;
            Assert.Equal(v, (int)e);
        }
    }

    [Fact]
    public void UISaveKeepsThePlayerInTheSaveFolder()
    {
        NewWorld();
        // a new save: the hero and the battery of config, unlocked and chosen
        UISave.PlayerSave p = UISave.I().player;
        Assert.Equal("英雄", p.GetSelectHero().name);
        Assert.Equal("骨头战士1", p.GetSelectBattery()[0].name);
        // pieces of a new battery: locked, so it cannot be chosen; enough of them show it as new
        p.AddBattery("火焰塔1", 2);
        // The second argument -1 is used for this lookup and 0 after the reload; both return the
        // same battery here.
        UISave.Battery fire = p.FindBattery("火焰塔1", -1);
        Assert.True(fire.isLock());
        Assert.False(fire.SetSelect(true));
        Assert.False(UISave.I().hasNewBattery());
        // 2 + 3 = 5 pieces is enough for hasNewBattery, and setting level 0 then allows selection.
        p.AddBattery("火焰塔1", 3);
        Assert.True(UISave.I().hasNewBattery());
        fire.level = 0;
        Assert.True(fire.SetSelect(true));
        p.money = 12;
        p.maxWave = 4;
        // The reload below shows that the values reached the save after this call.
        UISave.I().OnChange();

        // read again from the folder
        UserSave.folder = UserSave.folder + "/../" + Path.GetFileName(UserSave.folder);
        // The new string names the same folder through "x/../name" but differs as text, and UISave
        // now returns a different player object read from disk.
        Assert.NotSame(p, UISave.I().player);
        p = UISave.I().player;
        Assert.Equal(12, p.money);
        Assert.Equal(4, p.maxWave);
        // Two batteries are now chosen: the starting one and 火焰塔1.
        Assert.Equal(2, p.GetSelectBattery().Count);
        Assert.Equal(5, p.FindBattery("火焰塔1", 0).piece);
        Assert.Same(TableBattery.Get("火焰塔1"), p.FindBattery("火焰塔1", 0).GetTable());
        Assert.True(p.FindBattery("火焰塔1", 0).isMaxLevel());
    }

    [Fact]
    public void ThePlayersMoneyAndDiamondsGoToTheSave()
    {
        NewWorld();
        Player player = new GameObject("player").AddComponent<Player>();
        int changes = 0;
        player.rmbChangeEventHandle = () => changes++;
        // Setting money leaves the rmb handler alone, while adding to rmb raises it once. Both
        // values are written as text to the player section of the save.
        player.money = 12;
        player.rmb += 3;
        Assert.Equal(1, changes);
        Assert.Equal("12", UserSave.I().Read("player", "money"));
        Assert.Equal("3", UserSave.I().Read("player", "rmb"));
    }
}
