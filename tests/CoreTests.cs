/*
 * Tests that drive game components and helpers through a simulated host, then check the text,
 * positions, scales, parsed values or saved files that result. Each test that touches objects
 * first resets the host, then builds its objects and advances simulated frames with Host.Step.
 * Frames is the shared loop: it steps in fixed increments and can run a check after each step, so
 * animations are sampled frame by frame. The config test points Host.resourcesPath at the test
 * resources before reading Config. The save test switches UserSave.folder to show that reads
 * follow the current folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SKY;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Steps the host by step until the accumulated float t reaches seconds, calling each after
    /// every step. Because t sums float increments, the step count may differ by one from
    /// seconds/step; 0.4 / 0.02 gives about 20 steps.
    /// </summary>
    static void Frames(float seconds, float step, Action each = null)
    {
        for (float t = 0; t < seconds; t += step)
        {
            Host.Step(step);
            if (each != null) each();
        }
    }

    [Fact]
    public void UIAttrAniCountsUpWithScalePopAfterDelay()
    {
        Host.Reset();
        UILabel lbl = new GameObject("num").AddComponent<UILabel>();
        Transform tr = lbl.transform;
        // A non-unit scale lets the test tell the pop (x strictly between 0 and 2) from the
        // resting scale, and check that the scale returns to it.
        tr.localScale = new Vector3(2, 2, 2);
        // The label shows the target 3 at once; the 0.4 s of frames below leave the scale
        // untouched, so the animation has not started within 0.4 s.
        UIAttrAni.ShowAni(lbl, 3, 0.5f);
        Assert.Equal("3", lbl.text);

        var seen = new List<string>();
        bool popped = false;
        Frames(0.4f, 0.02f);
        Assert.Equal(new Vector3(2, 2, 2), tr.localScale);   // still waiting for the delay
        Frames(1f, 0.02f, () =>
        {
            // Records each text once, in the order it appears; the expected 3, 1, 2, 3 means the
            // label restarts at 1 and counts back up to the target.
            if (seen.Count == 0 || seen[seen.Count - 1] != lbl.text) seen.Add(lbl.text);
            // Latches true if any sampled frame has a scale strictly between 0 and 2.
            popped |= tr.localScale.x > 0 && tr.localScale.x < 2;
        });
        Assert.Equal(new[] { "3", "1", "2", "3" }, seen);
        Assert.True(popped);
        Assert.Equal(new Vector3(2, 2, 2), tr.localScale);
    }

    [Fact]
    public void LuckyRectLaysOutRunsLapsShrinksTailAndFinishes()
    {
        Host.Reset();
        LuckyRect rect = new GameObject("rect").AddComponent<LuckyRect>();
        rect.itemPrefab = new GameObject("tile");
        // For a 4x3 grid the border ring holds 4 tiles on the top, 4 on the bottom and 1 on each
        // side: 2*4 + 2*(3-2) = 10, the maxCount asserted below.
        rect.maxCol = 4; rect.maxRow = 3; rect.tail = 2; rect.moveRound = 1; rect.moveSpeed = 20;
        rect.moveType = Holoville.HOTween.EaseType.Linear;
        var state = new Dictionary<int, int>();
        var heads = new List<int>();
        // Keeps the latest state for each tile index and appends every index that becomes the head
        // (state 1), giving the order the head visits.
        rect.itemEventHandler = (r, ui, i, s) => { state[i] = s; if (s == 1) heads.Add(i); };
        int finished = -1;
        rect.finishHandel = (r, to) => finished = to;

        rect.Init();
        Assert.Equal(10, rect.maxCount);
        Assert.Equal(10, state.Count);
        // Right after Init every one of the 10 tiles has reported state -1.
        Assert.All(state.Values, s => Assert.Equal(-1, s));
        // clockwise from the top left: 4 along the top, down, back along the bottom, up
        var pos = Enumerable.Range(0, 10).Select(i => rect.GetIndex(i).transform.localPosition).ToArray();
        // The asserted positions imply a 30-unit pitch starting at x=30: index 3 ends the top row
        // at x=120, index 5 is the bottom-right corner at y=-60, index 8 ends the bottom row, and
        // 9 is the left side at y=-30.
        Assert.Equal(new Vector3(30, 0, 0), pos[0]);
        Assert.Equal(new Vector3(120, 0, 0), pos[3]);
        Assert.Equal(new Vector3(120, -60, 0), pos[5]);
        Assert.Equal(new Vector3(30, -60, 0), pos[8]);
        Assert.Equal(new Vector3(30, -30, 0), pos[9]);

        // Targets tile 7; with moveRound 1 the head first makes a full lap.
        rect.Play(7);
        rect.Play(2);   // ignored while playing
        Frames(2f, 0.01f, () =>
        {
            // Past 18 heads the run has stopped, so the trail check no longer applies.
            if (heads.Count == 0 || heads.Count >= 18) return;   // moving: the trail follows the head
            int head = heads[heads.Count - 1];
            // (head + 9) % 10 is the tile just behind the head, wrapping from 0 to 9; with tail 2
            // the two tiles behind hold states 2 and 3.
            Assert.Equal(2, state[(head + 9) % 10]);
            Assert.Equal(3, state[(head + 8) % 10]);
        });
        // one lap and on to 7
        Assert.Equal(Enumerable.Range(0, 10).Concat(Enumerable.Range(0, 8)), heads);
        // The finish handler gets the target, and isPlay is cleared once it fires.
        Assert.Equal(7, finished);
        Assert.False(rect.isPlay);
        Assert.Equal(1, state[7]);
        // Only the final tile keeps state 1; the other nine are back to 0, so the tail has shrunk
        // away.
        Assert.Equal(9, state.Values.Count(s => s == 0));
    }

    [Fact]
    public void ShowWave3DShowsOneOrTwoDigitsOnTopQueue()
    {
        Host.Reset();
        ShowWave3D wave = new GameObject("wave").AddComponent<ShowWave3D>();
        wave.gameObject.layer = Define.layerNGUI;
        // Ten digit objects named d0 to d9, each with its own material, so a slot's content can be
        // identified by name.
        wave.十个数字 = Enumerable.Range(0, 10).Select(i =>
        {
            GameObject d = new GameObject("d" + i);
            d.AddComponent<MeshRenderer>().material = new Material();
            return d;
        }).ToArray();
        // Builds a group under the wave with one dummy child; the group is what gets shown or
        // hidden, the dummy is the slot checked for a digit.
        Transform Group(string name, out GameObject g)
        {
            g = new GameObject(name);
            g.transform.parent = wave.transform;
            Transform dummy = new GameObject(name + "dummy").transform;
            dummy.parent = g.transform;
            return dummy;
        }
        wave.三字组dummy = Group("三", out wave.三字组);
        wave.四字组dummy0 = Group("四", out wave.四字组);
        // The second slot of 四字组 sits directly under the group object.
        wave.四字组dummy00 = new GameObject("dummy00").transform;
        wave.四字组dummy00.parent = wave.四字组.transform;

        // A slot must hold exactly one child, rendered at queue 5000; the first two characters of
        // its name are matched against d0 to d9.
        string Digit(Transform dummy)
        {
            Assert.Equal(1, dummy.childCount);
            Transform d = dummy.GetChild(0);
            Assert.Equal(5000, d.GetComponent<Renderer>().material.renderQueue);
            return d.name.Substring(0, 2);
        }

        // 27 has two digits, so 四字组 is shown and 三字组 hidden, with 2 under 四字组dummy00 and 7 under
        // 四字组dummy0.
        wave.SetWave(27);
        Assert.True(wave.四字组.activeSelf);
        Assert.False(wave.三字组.activeSelf);
        Assert.Equal("d2", Digit(wave.四字组dummy00));
        Assert.Equal("d7", Digit(wave.四字组dummy0));

        // Setting 5 then 9 checks that the old digit is replaced, since Digit requires a single
        // child in the slot.
        wave.SetWave(5);
        wave.SetWave(9);
        Assert.True(wave.三字组.activeSelf);
        Assert.False(wave.四字组.activeSelf);
        Assert.Equal("d9", Digit(wave.三字组dummy));
    }

    [Fact]
    public void PathMoveMeasuresItsPointsAndLerpsByLength()
    {
        var p2 = new PathMove2D();
        // The segment lengths are 3 and 4, giving a total of 7. Lerp takes a distance along the
        // path: 5 lies 2 into the second segment, which is (3,2). Distances outside 0..7 clamp to
        // the end points.
        foreach (var v in new[] { new Vector2(0, 0), new Vector2(3, 0), new Vector2(3, 4) }) p2.Add(v);
        p2.Ready();
        Assert.Equal(7f, p2.total);
        Assert.Equal(new Vector2(1.5f, 0), p2.Lerp(1.5f));
        Assert.Equal(new Vector2(3, 2), p2.Lerp(5));
        Assert.Equal(new Vector2(0, 0), p2.Lerp(-1));
        Assert.Equal(new Vector2(3, 4), p2.Lerp(10));

        var p3 = new PathMove3D();
        // The path runs 2 along z and then 2 along y, a total of 4; distance 3 lands halfway up
        // the second leg.
        p3.Add(Vector3.zero); p3.Add(new Vector3(0, 0, 2)); p3.Add(new Vector3(0, 2, 2));
        p3.Ready();
        Assert.Equal(4f, p3.total);
        Assert.Equal(new Vector3(0, 1, 2), p3.Lerp(3));

        var line = new PathMoveLine();
        // Scalar points 2, 5, 1 give |5-2| + |1-5| = 3 + 4 = 7. Distance 4 lies 1 into the leg
        // from 5 down to 1, which is 4.
        line.Add(2); line.Add(5); line.Add(1);
        line.Ready();
        Assert.Equal(7f, line.total);
        Assert.Equal(4f, line.Lerp(4));
    }

    [Fact]
    public void GameRunTimeRunsPausesAndClears()
    {
        Host.Reset();
        GameRunTime rt = new GameRunTime();
        // Update adds the host's frame time while isRun is set. The paused 0.1 s step is skipped,
        // so time stays 0.1; the 0.2 s step after resuming brings it to 0.3.
        Host.Step(0.1f); rt.Update();
        Assert.Equal(0.1f, rt.time, 4);
        rt.isRun = false;
        Host.Step(0.1f); rt.Update();
        Assert.Equal(0.1f, rt.time, 4);
        rt.isRun = true;
        Host.Step(0.2f); rt.Update();
        Assert.Equal(0.3f, rt.time, 4);
        rt.Clear();
        Assert.Equal(0f, rt.time);
    }

    [Fact]
    public void EnumSetNamesAreBitsAndIntersect()
    {
        // Names get successive bits in list order: 1, 2 and 4. The third name reads back as 4
        // despite its leading space.
        EnumSet set = new EnumSet("每波,增益, 控制");
        Assert.Equal(1, set.Read("每波"));
        Assert.Equal(4, set.Read("控制"));
        // A list ORs its bits, so 2|4 = 6; an unknown name reads 0.
        Assert.Equal(6, set.Read("增益,控制"));
        Assert.Equal(0, set.Read("无"));
        // True when the masks share a bit: 6 & 4 is nonzero, 6 & 1 is zero.
        Assert.True(EnumSet.IsIntersect(set.Read("增益,控制"), set.Read("控制")));
        Assert.False(EnumSet.IsIntersect(set.Read("增益,控制"), set.Read("每波")));
    }

    [Fact]
    public void ConfigHoldsEveryKeyTheCodeReadsWithoutDefault()
    {
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        Assert.Equal("26", Config.I().Read("炮台", "缩放曲线"));
        Assert.Equal(Holoville.HOTween.EaseType.EaseOutBack, (Holoville.HOTween.EaseType)StringTool.ToFloat(Config.I().Read("炮台", "缩放曲线")));
        // The third argument is returned when the key is missing; a missing section with no
        // default gives null.
        Assert.Equal("x", Config.I().Read("炮台", "无", "x"));
        Assert.Null(Config.I().Read("无", "缩放曲线"));

        var src = Path.Combine(TestPaths.Repo, "SKY", "src");
        // Collects every two-argument Config.I().Read call under SKY/src whose key is a string
        // literal. The section may be a literal or an identifier; tagItem maps to Define.tagItem,
        // and any other identifier is used as written.
        var reads = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Config\.I\(\)\.Read\((""[^""]*""|\w+), ""([^""]*)""\)"))
            .Select(m => (m.Groups[1].Value.Trim('"') == "tagItem" ? Define.tagItem : m.Groups[1].Value.Trim('"'), m.Groups[2].Value))
            .ToList();
        // Requiring at least 30 matches stops the pattern from passing by matching nothing. Each
        // section and key found must then resolve to a non-null value.
        Assert.True(reads.Count >= 30);
        Assert.All(reads, r => Assert.NotNull(Config.I().Read(r.Item1, r.Item2)));
    }

    [Fact]
    public void UserSaveWritesItsFolderAndReadsItBack()
    {
        // Two unique temp paths: a receives the save and b starts empty.
        string a = Path.Combine(Path.GetTempPath(), "sky-save-" + Guid.NewGuid()), b = a + "-b";
        UserSave.folder = a;
        UserSave.I().Write("game", "playCount", "3");
        // The write creates save.ini in the current folder, with an ini-style section header.
        Assert.Contains("[game]", File.ReadAllText(Path.Combine(a, "save.ini")));
        UserSave.folder = b;
        // Reads follow the current folder, so b has no value and switching back to a finds "3"
        // again.
        Assert.Null(UserSave.I().Read("game", "playCount"));
        UserSave.folder = a;
        Assert.Equal("3", UserSave.I().Read("game", "playCount"));
        Directory.Delete(a, true);
    }

    [Fact]
    public void StringToolParsesNumbersFlagsVectorsAndLists()
    {
        Assert.Equal(1.5f, StringTool.ToFloat("1.5"));
        // A null input and an unparsable one both return the given default.
        Assert.Equal(0.3f, StringTool.ToFloat(null, 0.3f));
        Assert.Equal(7, StringTool.ToInt("7"));
        Assert.Equal(4, StringTool.ToInt("x", 4));
        Assert.Equal(9u, StringTool.ToUInt("9", 0));
        Assert.True(StringTool.ToBool("true", false));
        // "true" and "1" read as true, "0" as false, and an empty string returns the default.
        Assert.True(StringTool.ToBool("1", false));
        Assert.False(StringTool.ToBool("0", true));
        Assert.True(StringTool.ToBool("", true));
        Assert.Equal(new Vector3(0, -6, -50), StringTool.ToVector3("0,-6,-50"));
        // A missing z component becomes 0.
        Assert.Equal(new Vector3(1, 2, 0), StringTool.ToVector3("1,2"));
        // Spaces around items are tolerated. An empty item is dropped by default and kept as 0
        // when the third argument is true.
        Assert.Equal(new[] { 150, 300, 500 }, "150, 300,500".ToArrayInt(','));
        Assert.Equal(new[] { 1, 2 }, "1;;2".ToArrayInt(';'));
        Assert.Equal(new[] { 1, 0, 2 }, StringTool.ToArrayInt("1,,2", ',', true));
        Assert.Equal(new[] { -6f, 0.5f }, StringTool.ToArrayFloat("-6,0.5"));
        string[] p = { "a", "2.5", "true" };
        Assert.Equal("a", StringTool.ToString(p, 0));
        // An index past the end gives an empty string.
        Assert.Equal("", StringTool.ToString(p, 5));
        Assert.Equal(2.5f, StringTool.ToFloat(p, 1));
        Assert.True(StringTool.ToBool(p, 2));
        // With no index the parts are joined with commas.
        Assert.Equal("a,2.5,true", StringTool.ToString(p));
    }
}
