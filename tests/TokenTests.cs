/*
 * Covers the token registry and parser of TokenGame, expression reading and evaluation in
 * AttrValue, DropList draws, UIDelayToken and a timed token run inside TokenIntance. Two private
 * token subclasses are registered under a test category: Mark records its first parameter when it
 * runs, and CountCreate records monster names in place of spawning them. Field reads private
 * fields through reflection, so the tests can check what Parse stored. The tests that step time
 * call Host.Reset first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SKY;
using UnityEngine;
using Xunit;

public class TokenTests
{
    // a test token: notes its first parameter when it runs
    class Mark : Token
    {
        /// <summary>
        /// Static and shared by every test that registers Mark, so each of those tests clears it
        /// before running a script.
        /// </summary>
        public static List<string> ran = new List<string>();
        string _text;
        public override string GetDetail(bool is_name) { return is_name ? "测试记录" : "参数:文字"; }
        /// <summary>
        /// Only the first parameter is read; any further ones are ignored.
        /// </summary>
        public override bool Parse(ParseParam param) { param.Read(ref _text, 0); return true; }
        protected override bool Ready(object sender, object e) { ran.Add(_text); return true; }
    }

    // 创建怪物 with its own timing and end; only the monster table is replaced by two noted names
    class CountCreate : TokenTaskCreateMonster
    {
        public List<string> created = new List<string>();
        public bool cleared;
        public override string GetDetail(bool is_name) { return is_name ? "测试创建怪物" : base.GetDetail(false); }
        public override void Preload()
        {
            // This fills two entries, each a name drawn from _monsterDrop and a delay computed
            // from _timeCreate; with "m1" and "0.2+0.25" both entries are ("m1", 0.45).
            for (int i = 0; i < 2; i++) _monsterList.Add(new Pair<string, float>(_monsterDrop.CalcOne(), (float)AttrValue.Calc(_timeCreate)));
        }
        protected override void CreateMonster(int index) { created.Add(_monsterList[index].first); }
        /// <summary>
        /// Clear sets the flag before calling the base, which the test uses to check that the token
        /// ended.
        /// </summary>
        protected override void Clear() { cleared = true; base.Clear(); }
    }

    static object Field(object o, string name)
    {
        // GetField with these flags finds only instance fields visible on the runtime type, so
        // private fields declared in a base class are not found; a missing field makes GetValue
        // throw a NullReferenceException.
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    [Fact]
    public void RegeditGameRegistersEveryTokenAndParseMakesNewOnes()
    {
        TokenRegedit.RegeditGame();
        // each registered name with its category, read from the registry itself
        var names = ((Dictionary<string, (TokenBase token, string type)>)Field(TokenGame.I(), "_tokens")).ToDictionary(n => n.Key, n => n.Value.type);
        // The test category is left out because other tests add entries to the same static
        // registry.
        Assert.Equal(140, names.Count(n => n.Value != "测试"));
        Assert.Equal("游戏", names["创建随机下落队形"]);
        Assert.Equal("主角", names["加血"]);
        Assert.Equal("动作", names["沿路径移动"]);
        Assert.Equal("阵形", names["BOSS血量共享"]);
        // Parse builds a new instance on every call, so no two scripts share token state.
        foreach (string name in names.Keys) Assert.NotSame(TokenGame.I().Parse(name), TokenGame.I().Parse(name));

        // Named parameters set their own fields and the bare 5 fills the speed; the shuffle list
        // is split and trimmed to m1 and m2.
        TokenBase t = TokenGame.I().Parse("创建随机下落队形(怪物=shuffle(m1, m2),全随机,起始高度=12, 5)");
        Assert.IsType<TokenCreateRandDropTeam>(t);
        Assert.Equal(new[] { "m1", "m2" }, (List<string>)Field(Field(t, "_monsterDrop"), "_items"));
        Assert.Equal("One", Field(t, "_rand").ToString());
        Assert.Equal(12f, Field(t, "_startY"));
        Assert.Equal(5f, Field(t, "_speed"));
        // An unknown name parses to null.
        Assert.Null(TokenGame.I().Parse("没有的指令(1)"));
        // Registering a name a second time returns false.
        Assert.False(TokenGame.I().Regedit(new TokenPlayerHp(), "主角"));
    }

    [Fact]
    public void TokenSyntaxSplitsOnTopLevelOnly()
    {
        TokenGame.I().Regedit(new Mark(), "测试");
        Mark.ran.Clear();
        TokenBase t = TokenGame.I().Parse(" 测试记录(a) ; 没有的指令 ;测试记录(b(1,2;3), c)");
        // The unknown middle statement is skipped, and the script still runs the two Marks.
        Assert.NotNull(t.Exec(null));
        // Splitting happens only at the top level, so the second Mark's first parameter keeps its
        // own commas and semicolon, and "c" is ignored.
        Assert.Equal(new[] { "a", "b(1,2;3)" }, Mark.ran);

        TokenBase attr = TokenGame.I().Parse("设定阵型属性(比例, 2, 3)");
        Assert.Equal("比例", Field(attr, "_attr"));
        // The parameters after the attribute name are kept as a string array.
        Assert.Equal(new[] { "2", "3" }, (string[])Field(attr, "_param"));
        // a named parameter does not fill the position of another name
        TokenBase click = TokenGame.I().Parse("状态点击(音效=s, 1.5)");
        Assert.Equal(0f, Field(click, "_time"));
        // The bare 1.5 falls to _effect, and _time keeps its default of 0.
        Assert.Equal("1.5", Field(click, "_effect"));
    }

    [Fact]
    public void ExpressionsPrecedenceParenthesesRandAndLevel()
    {
        Assert.Equal(7, AttrValue.Calc(AttrValue.Read("1+2*3")));
        Assert.Equal(9, AttrValue.Calc(AttrValue.Read("(1 + 2) * 3")));
        // Traced: 10 - 4/2 - (1+2)*1.5 = 10 - 2 - 4.5 = 3.5.
        Assert.Equal(3.5, AttrValue.Calc(AttrValue.Read("10-4/2-(1+2)*1.5")));
        // With level 3 this is -2*3+1 = -5; with no AttrParam, level counts as 0 and the result is
        // 1.
        Assert.Equal(-5, AttrValue.Calc(AttrValue.Read("-2*level+1"), new AttrParam(null, null, 3)));
        Assert.Equal(1, AttrValue.Calc(AttrValue.Read("-2*level+1")));
        Assert.Equal(0, AttrValue.Calc(AttrValue.Read("")));
        Express r = AttrValue.Read("rand(1,3)"), f = AttrValue.Read("rand(0.5, level)");
        var seen = new HashSet<double>();
        for (int i = 0; i < 200; i++) {
            // rand(1,3) gives whole numbers with both ends included, so 200 draws see 1, 2 and 3.
            seen.Add(Express.CalcExpress(r));
            double v = AttrValue.Calc(f, new AttrParam(null, null, 2));
            Assert.InRange(v, 0.5, 2);
        }
        Assert.Equal(new double[] { 1, 2, 3 }, seen.OrderBy(v => v));
        // An unclosed parenthesis throws FormatException.
        Assert.Throws<FormatException>(() => AttrValue.Read("1+(2"));
    }

    [Fact]
    public void DropListSingleListShuffleAndReset()
    {
        // A single item is trimmed; empty or null text yields an empty string.
        Assert.Equal("a", DropList.CalcOne(" a "));
        Assert.Equal("", DropList.Parse("").CalcOne());
        Assert.Equal("", DropList.Parse(null, 0, true).CalcOne());
        DropList list = DropList.Parse("a,b,c");
        var seen = new HashSet<string>();
        for (int i = 0; i < 100; i++) seen.Add(list.CalcOne());
        // A plain list draws at random with repeats, so 100 draws see all three items.
        Assert.Equal(new[] { "a", "b", "c" }, seen.OrderBy(v => v));

        DropList bag = DropList.Parse("shuffle(a, b, c)");
        for (int round = 0; round < 3; round++) {
            var dealt = new[] { bag.CalcOne(), bag.CalcOne(), bag.CalcOne() };
            // A shuffle list deals each item once per round of three.
            Assert.Equal(new[] { "a", "b", "c" }, dealt.OrderBy(v => v));
        }
        // Reset after one draw: the next three are a full round again
        for (int i = 0; i < 20; i++) {
            bag.CalcOne();
            // Reset starts a new round, so the item drawn before it can come again.
            bag.Reset(null);
            var full = new[] { bag.CalcOne(), bag.CalcOne(), bag.CalcOne() };
            Assert.Equal(new[] { "a", "b", "c" }, full.OrderBy(v => v));
        }
    }

    [Fact]
    public void UIDelayTokenRunsEachKeywordAfterItsDelay()
    {
        Host.Reset();
        TokenGame.I().Regedit(new Mark(), "测试");
        Mark.ran.Clear();
        GameObject go = new GameObject("delay");
        // The component stays inactive until its keyword array is set.
        go.SetActive(false);
        UIDelayToken d = go.AddComponent<UIDelayToken>();
        d.执行数组 = new[] {
            new UIDelayToken.延迟关键字 { 关键字 = "测试记录(a)", 延迟时间 = 0.45f },
            new UIDelayToken.延迟关键字 { 关键字 = "没有的指令(x)", 延迟时间 = 0.15f },
            new UIDelayToken.延迟关键字 { 关键字 = "测试记录(b)", 延迟时间 = 0.25f },
        };
        go.SetActive(true);
        var at = new List<string>();
        // Twelve steps of 0.1 s; after each one the marks that have run so far are joined into one
        // string.
        for (int i = 1; i <= 12; i++) {
            Host.Step(0.1f);
            at.Add(string.Join("", Mark.ran));
        }
        // a on the frame at 0.5 s; the skipped keyword 0.15 s later (0.7), b 0.25 s after that (1.0)
        Assert.Equal(new[] { "", "", "", "", "a", "a", "a", "a", "a", "ab", "ab", "ab" }, at);
    }

    [Fact]
    public void TimedTokenRunsInTokenIntanceUntilItPopsItself()
    {
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        new GameObject("fly").transform.parent = new GameObject("Scene").transform;  // GameTask needs /Scene/fly
        TokenGame.I().Regedit(new CountCreate(), "测试");
        // The delay is an expression: 0.2+0.25 gives 0.45 s between monsters.
        var t = (CountCreate)TokenGame.I().Parse("测试创建怪物(m1, box, 0.2+0.25)");
        // Preload must come before Exec so that the monster list has its two entries.
        t.Preload();
        var manage = new TokenIntance();
        // A timed token returns itself from Exec and stays in the TokenIntance until it ends.
        Assert.Same(t, t.Exec(new GameTask(), EventArgs.Empty, manage));
        Assert.False(manage.isEmpty);
        var frames = new List<string>();
        for (int i = 0; i < 12; i++) {
            Host.Step(0.1f);
            // The task clock is updated before the instance in each step.
            GameTask.runTime.Update();
            manage.OnUpdate();
            frames.Add(t.created.Count + (t.isRun ? "+" : "-"));
            // While the token runs it is not cleared and the instance is not empty; once it stops,
            // both are true.
            Assert.Equal(t.isRun, !t.cleared);
            Assert.Equal(t.isRun, !manage.isEmpty);
        }
        // one every 0.45 s; it ends 0.45 s after the last
        Assert.Equal(new[] { "1+", "1+", "1+", "1+", "1+", "2+", "2+", "2+", "2+", "2+", "2-", "2-" }, frames);
        // Both entries come from the one-name list "m1".
        Assert.Equal(new[] { "m1", "m1" }, t.created);
    }
}
