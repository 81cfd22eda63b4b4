/*
 * Tests tween-driven behaviour by building game objects in code and advancing frames through
 * Host.Step instead of real time. Each test first calls Reset so tweens, host state and the time
 * scale left by an earlier test don't leak in. Press produces a mouse press seen on a later frame,
 * and Near compares vectors within a tolerance. Results are checked against eased values worked
 * out by hand.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class TweenTests
{
    /// <summary>
    /// Tween target that gives HOTween both a field (v) and a property (pos) to animate by name.
    /// </summary>
    public class Box
    {
        public float v;
        public Vector3 pos { get; set; }
    }

    /// <summary>
    /// Restoring the time scale matters because DelayYoyoSpeedAndTimeScale changes it mid-test.
    /// </summary>
    static void Reset()
    {
        Host.Reset();
        HOTween.Kill();
        Time.timeScale = 1;
    }

    static void Steps(int n, float dt)
    {
        for (int i = 0; i < n; i++) Host.Step(dt);
    }

    /// <summary>
    /// Releases the button for one frame before pressing, so the press is a fresh edge at the new
    /// position; each call advances 0.02 s.
    /// </summary>
    static void Press(int button, Vector3 mouse)
    {
        Host.mouseButtons[button] = false;
        Host.Step(0.01f);
        Host.mousePosition = mouse;
        Host.mouseButtons[button] = true;
        Host.Step(0.01f);
    }

    /// <summary>
    /// Compares by distance under 1e-3, so float rounding in tweened positions doesn't fail exact
    /// equality.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }

    /// <summary>
    /// The click-to-world mapping in the movement test depends on this size and the camera sitting
    /// at z -10.
    /// </summary>
    static GameObject MainCamera()
    {
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    [Fact]
    public void UISpriteChangeSetsTheSpriteName()
    {
        Reset();
        GameObject go = new GameObject("icon");
        UISpriteChange change = go.AddComponent<UISpriteChange>();
        change.sprite = go.AddComponent<UISprite>();
        change.ChangeSprite("btn_on");
        Assert.Equal("btn_on", change.sprite.spriteName);
    }

    [Fact]
    public void UIFormAniReplaysEachAnimatorsStateWhenEnabled()
    {
        Reset();
        GameObject go = new GameObject("form");
        Animator anim = go.AddComponent<Animator>();
        anim.Play(7);
        go.AddComponent<UIFormAni>().界面显示动画 = new[] { anim };
        // After 0.5 s the animator's state time has advanced to 0.5.
        Host.Step(0.5f);
        Assert.Equal(0.5f, anim._stateTime);

        // Deactivating and reactivating is what triggers the replay, which restarts state 7 at
        // time zero.
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(7, anim.GetCurrentAnimatorStateInfo(0).fullPathHash);
        Assert.Equal(0, anim._stateTime);
    }

    [Fact]
    public void TestHotweenMovesToTheClickAndKillsTheRunningTween()
    {
        Reset();
        MainCamera();
        GameObject go = new GameObject("mover");
        go.transform.position = new Vector3(0, 0, 3);
        TestHotween test = go.AddComponent<TestHotween>();
        test.time = 1;
        test.easeType = EaseType.Linear;

        // screen 960x640, size 5: (720,480) is world (3.75,2.5), the target at z 0
        Press(0, new Vector3(720, 480, 0));
        // The click frame plus 49 frames make 0.5 s of a linear 1 s tween, halfway from (0,0,3) to
        // (3.75,2.5,0).
        Steps(49, 0.01f);
        Near(new Vector3(1.875f, 1.25f, 1.5f), go.transform.position);

        // 0.01 s later the new click starts from (0.51 of the way) toward world (0,0)
        Press(0, new Vector3(480, 320, 0));
        Steps(49, 0.01f);
        // Starting from 0.51 of the way, (1.9125,1.275,1.47), half of the way to (0,0,0) gives
        // this point.
        Near(new Vector3(0.95625f, 0.6375f, 0.735f), go.transform.position);
        // Only the second tween is still alive, so the first click's tween was killed.
        Assert.Equal(1, HOTween.Kill());
    }

    [Fact]
    public void TestDotweenPunchesAndRestartsFromZero()
    {
        Reset();
        GameObject go = new GameObject("puncher");
        TestDotween test = go.AddComponent<TestDotween>();
        test._target = new Vector3(0, 1, 0);

        Press(1, Vector3.zero);
        // 11 swings over 0.3 s: the first frame of 0.01 s is 11/30 of the way out
        Assert.Equal(11f / 30, go.transform.localPosition.y, 3);
        Steps(5, 0.01f);
        // Mid-punch the offset is still nonzero.
        Assert.NotEqual(0, go.transform.localPosition.y);

        Press(1, Vector3.zero);
        // The value matches the first frame again, so the second press restarted the punch instead
        // of continuing it.
        Assert.Equal(11f / 30, go.transform.localPosition.y, 3);
        Steps(30, 0.01f);
        Near(Vector3.zero, go.transform.localPosition);
    }

    [Fact]
    public void EaseTypesKeepTheirOrderAndCurves()
    {
        Reset();
        // Pins the enum's numeric value so reordering the members fails this test.
        Assert.Equal(EaseType.EaseOutBack, (EaseType)26);
        var boxes = new Dictionary<EaseType, Box>();
        foreach (EaseType e in new[] { EaseType.Linear, EaseType.EaseOutQuad, EaseType.EaseInCubic, EaseType.EaseInOutSine, EaseType.EaseOutBack })
        {
            boxes[e] = new Box();
            HOTween.To(boxes[e], 1, new TweenParms().Prop("v", 1).Ease(e));
        }
        Box byDefault = new Box();
        HOTween.To(byDefault, 1, new TweenParms().Prop("v", 1));
        Host.Step(0.5f);
        Assert.Equal(0.5f, boxes[EaseType.Linear].v, 4);
        Assert.Equal(0.75f, boxes[EaseType.EaseOutQuad].v, 4);
        // With no ease given the result equals EaseOutQuad's, 1 - 0.5² = 0.75.
        Assert.Equal(0.75f, byDefault.v, 4);
        Assert.Equal(0.125f, boxes[EaseType.EaseInCubic].v, 4);
        Assert.Equal(0.5f, boxes[EaseType.EaseInOutSine].v, 4);
        // EaseOutBack overshoots past the end value at mid-time.
        Assert.Equal(1.0877f, boxes[EaseType.EaseOutBack].v, 3);
    }

    [Fact]
    public void DelayYoyoSpeedAndTimeScale()
    {
        Reset();
        Box delayed = new Box(), yoyo = new Box(), speed = new Box(), scaled = new Box(), real = new Box();
        bool done = false;
        HOTween.To(delayed, 1, new TweenParms().Prop("v", 10).Delay(0.5f).Ease(EaseType.Linear));
        Tweener loops = HOTween.To(yoyo, 1, new TweenParms().Prop("v", 10).Loops(2, LoopType.Yoyo).Ease(EaseType.Linear).OnComplete(() => done = true));
        // 4 a second over a distance of 5: 1.25 s
        HOTween.To(speed, 4, new TweenParms().Prop("pos", new Vector3(3, 4, 0)).SpeedBased().Ease(EaseType.Linear));
        // Delayed has run 0.5 s of 1 s (5), yoyo ends its first loop (10), speed covers 4 of 5
        // units, so x = 3 × 0.8 = 2.4.
        Host.Step(1);
        Assert.Equal(new[] { 5f, 10, 2.4f }, new[] { delayed.v, yoyo.v, speed.pos.x });

        // half speed: 0.5 s more for the scaled ones, a whole second for the independent one
        Time.timeScale = 0.5f;
        HOTween.To(scaled, 1, new TweenParms().Prop("v", 10).Ease(EaseType.Linear));
        HOTween.To(real, 1, new TweenParms().Prop("v", 10).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        Host.Step(1);
        // Half scale gives delayed its last 0.5 s (10), yoyo halfway back (5) and scaled halfway
        // (5), while the unscaled tween finishes (10).
        Assert.Equal(new[] { 10f, 5, 5, 10 }, new[] { delayed.v, yoyo.v, scaled.v, real.v });
        Near(new Vector3(3, 4, 0), speed.pos);
        Assert.False(loops.isComplete);

        Time.timeScale = 1;
        Host.Step(0.5f);
        // The remaining 0.5 s returns yoyo to 0, completing both loops and firing OnComplete.
        Assert.Equal(0, yoyo.v);
        Assert.True(loops.isComplete && done);
    }

    [Fact]
    public void SequenceRunsItsPartsInOrderOnPlay()
    {
        Reset();
        Box a = new Box(), b = new Box();
        var log = new List<string>();
        Sequence seq = new Sequence();
        seq.Append(HOTween.To(a, 1, new TweenParms().Prop("v", 10).Ease(EaseType.Linear)));
        seq.AppendCallback(() => log.Add("a " + a.v));
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() => log.Add("b " + b.v));
        seq.Append(HOTween.To(b, 1, new TweenParms().Prop("v", 10).Ease(EaseType.Linear)));
        Host.Step(0.5f);
        // The sequence doesn't advance before PlayForward is called.
        Assert.Equal(0, a.v);

        seq.PlayForward();
        Host.Step(0.5f);
        Assert.Equal(5, a.v, 4);
        Host.Step(1);
        // At 1.5 s, a finished at 1.0 and logged 10, the 0.5 s interval passed, and b's callback
        // ran before b moved.
        Assert.Equal(new[] { "a 10", "b 0" }, log);
        Assert.Equal(0, b.v);
        Host.Step(0.5f);
        Assert.Equal(5, b.v, 4);
        Assert.False(seq.isComplete);
        Host.Step(0.5f);
        // Total length is 1 + 0.5 + 1 = 2.5 s, reached only by this last step.
        Assert.True(seq.isComplete);
    }
}
