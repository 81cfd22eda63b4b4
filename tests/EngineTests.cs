/*
 * Tests of the engine layer the game runs on. They cover the strip meshes of ahSnake and
 * ahWaveFrame, CatmullRom, texture scrolling, particle and animation playback, and the text prefab
 * format loaded through Resources. Other tests cover the MonoBehaviour lifecycle and coroutines,
 * then camera, raycast, click and trigger handling. Each test resets the Host and steps it by
 * fixed amounts; Resources writes prefab text to a fresh temp folder before anything loads. Probe
 * logs engine callbacks to a static list that Take drains, so tests assert on their order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EngineTests
{
    static Color Rgb(float r, float g, float b) { return new Color { r = r, g = g, b = b, a = 1 }; }
    static Gradient RedToBlue() { return new Gradient { colorKeys = new[] { new GradientColorKey { color = Rgb(1, 0, 0), time = 0 }, new GradientColorKey { color = Rgb(0, 0, 1), time = 1 } } }; }
    /// <summary>
    /// The generated mesh lives on the first child of the component's object.
    /// </summary>
    static Mesh MeshOf(GameObject go) { return go.transform.GetChild(0).GetComponent<MeshFilter>().mesh; }
    /// <summary>
    /// For n nodes the mesh has 2n vertices, uvs and colours, and 6(n-1) triangle indices, two
    /// triangles per gap, each inside the vertex range. For example, 10 vertices give n=5 and 24
    /// indices.
    /// </summary>
    static void Strip(Mesh m)
    {
        int n = m.vertices.Length / 2;
        Assert.Equal(2 * n, m.uv.Length);
        Assert.Equal(2 * n, m.colors.Length);
        Assert.Equal(6 * (n - 1), m.triangles.Length);
        Assert.All(m.triangles, t => Assert.InRange(t, 0, 2 * n - 1));
    }

    [Fact]
    public void SnakeGrowsAlongItsCurveThenRetractsNodeByNode()
    {
        Host.Reset();
        GameObject go = new GameObject("snake");
        ahSnake snake = go.AddComponent<ahSnake>();
        snake._bindObj = new GameObject("bind");
        // Real 15 ms sleeps sit between frames because node timing follows elapsed real time, as
        // the 520 ms sleep against a 0.5 s interval below also relies on.
        snake._segmentInterval = 0.01f;
        snake.radius = new Vector3(10, 10, 10);
        snake.color = RedToBlue();
        snake.Play();
        for (int i = 0; i < 8; i++) { Thread.Sleep(15); Host.Step(1 / 30f); }

        Mesh m = MeshOf(go);
        Strip(m);
        int n = m.vertices.Length / 2;
        // More than 8 nodes after 8 frames, because the curve is smoothed between stamped nodes.
        Assert.True(n > 8, "smoothed nodes " + n);
        for (int i = 0; i < n; i++)
        {
            // width along up, colour from the gradient at the node's age
            Assert.Equal(1f, m.vertices[2 * i + 1].y - m.vertices[2 * i].y, 3);
            Assert.Equal(snake.color.Evaluate(m.uv[2 * i].x), m.colors[2 * i]);
            // uv.x falls along the strip: the first node is near 0.8 to 1 and the head is last at
            // 0.
            if (i > 0) Assert.True(m.uv[2 * i].x <= m.uv[2 * i - 2].x, "older nodes first");
        }
        Assert.InRange(m.uv[0].x, 0.8f, 1f);
        Assert.Equal(0f, m.uv[2 * n - 2].x, 3);
        Vector3 head = (m.vertices[2 * n - 2] + m.vertices[2 * n - 1]) / 2;
        // The head's midpoint lies on the radius-10 circle in the xz plane.
        Assert.Equal(10f, new Vector3(head.x, 0, head.z).magnitude, 2);

        // A second Play stops growth.
        snake.Play();
        List<int> counts = new List<int>();
        // down to the head alone: the spline's last point is the newest node's time stamp exactly
        for (int i = 0; i < 7; i++) { Thread.Sleep(15); Host.Step(1 / 30f); counts.Add(MeshOf(go).vertices.Length); Strip(MeshOf(go)); }
        // From then on each frame has fewer vertices than the last, until only the head's pair of
        // 2 remains.
        Assert.True(counts[0] < 2 * n);
        for (int i = 1; i < counts.Count; i++) Assert.True(counts[i] < counts[i - 1], string.Join(",", counts));
        Assert.Equal(2, counts[6]);

        // stopped, it loses a node an interval, not a frame
        snake.Play();
        for (int i = 0; i < 4; i++) { Thread.Sleep(15); Host.Step(1 / 30f); }
        // With a 0.5 s interval the 520 ms sleep removes one node on the next step, and the next
        // two quick steps remove none.
        snake._segmentInterval = 0.5f;
        snake.Play();
        Thread.Sleep(520);
        Host.Step(1 / 30f);
        int left = MeshOf(go).vertices.Length;
        Host.Step(1 / 30f);
        Host.Step(1 / 30f);
        Assert.Equal(left, MeshOf(go).vertices.Length);
    }

    [Fact]
    public void CatmullRomGivesItsEndPointsExactlyForMillisecondStamps()
    {
        for (int k = 1; k < 10; k++)
        {
            // Millisecond stamps at large magnitude with fractional gaps: t of 7 of 7 must give e
            // exactly and t of 0 must give s exactly, not merely close.
            double p = 347000000000.0, s = p + 1.55 * k, e = s + 16.25;
            Assert.Equal(e, Interpolate.CatmullRom(p, s, e, e, 7, 7));
            Assert.Equal(s, Interpolate.CatmullRom(p, s, e, e + 17, 0, 7));
        }
        // The Vector3 form likewise returns its third point at the end of the span.
        Assert.Equal(new Vector3(2, 3, 4), Interpolate.CatmullRom(Vector3.zero, Vector3.one, new Vector3(2, 3, 4), new Vector3(5, 5, 5), 3, 3));
    }

    [Fact]
    public void WaveFrameRingsTheBoxAndStopsAndRestarts()
    {
        Host.Reset();
        GameObject go = new GameObject("frame");
        ahWaveFrame frame = go.AddComponent<ahWaveFrame>();
        BoxCollider box = go.GetComponent<BoxCollider>();
        // A 10x6 box centred at (1,2) spans x from -4 to 6 and y from -1 to 5.
        box.size = new Vector3(10, 6, 1);
        box.center = new Vector3(1, 2, 0);
        frame._material = new Material();
        frame._color = RedToBlue();
        // A flat wave of value 1.
        frame._wave = new AnimationCurve { keys = new[] { new Keyframe { time = 0, value = 1 }, new Keyframe { time = 1, value = 1 } } };
        Host.Step(0.1f);

        Mesh m = MeshOf(go);
        Strip(m);
        Assert.True(m.colors[0].r > 0.99f, "the colour starts at the gradient's start");
        int n = m.vertices.Length / 2;
        // The ring closes: the last base vertex repeats the first, and uv.x spans exactly 1 around
        // it.
        Assert.Equal(m.vertices[0], m.vertices[2 * n - 2]);
        Assert.Equal(1f, m.uv[2 * n - 2].x - m.uv[0].x, 4);
        for (int i = 0; i < n; i++)
        {
            Vector3 b = m.vertices[2 * i], off = m.vertices[2 * i + 1] - b;
            // Base vertices stay within the box: |x-1| ≤ 5 and |y-2| ≤ 3.
            Assert.InRange(Math.Abs(b.x - 1), 0, 5.001f);
            Assert.InRange(Math.Abs(b.y - 2), 0, 3.001f);
            // Each outer vertex lies 0.5 from its base and points away from the centre, so its dot
            // product with the base's offset from (1,2) is positive.
            Assert.Equal(0.5f, off.magnitude, 4);
            Assert.True(off.x * (b.x - 1) + off.y * (b.y - 2) > 0);
        }
        // the upper right corner: rounded with _border, sharp without
        Func<Vector3> corner = () => MeshOf(go).vertices[2];
        frame._border = 0;
        Host.Step(0.1f);
        // With no border, vertex 2 sits exactly on the box's upper-right corner (6,5).
        Assert.Equal(6f, corner().x, 4);
        Assert.Equal(5f, corner().y, 4);
        // A border of 1 pulls that vertex inwards.
        frame._border = 1;
        Host.Step(0.1f);
        Assert.True(corner().x < 5.5f && corner().y < 4.8f, corner().ToString());
        // a box too small for a whole segment a side still gets one
        box.size = new Vector3(2, 2, 1);
        // The 2x2 box is too small for a whole segment on each side, yet the ring still has at
        // least 6 nodes.
        Host.Step(0.1f);
        Assert.True(MeshOf(go).vertices.Length / 2 >= 6, "a sample a section and the closing one");
        box.size = new Vector3(10, 6, 1);

        // Play is non-public, so it is called through reflection. The first call hides the child
        // mesh object, and the second shows it again with the colour restarted.
        MethodInfo play = typeof(ahWaveFrame).GetMethod("Play", BindingFlags.NonPublic | BindingFlags.Instance);
        play.Invoke(frame, null);
        Host.Step(0.1f);
        Assert.False(go.transform.GetChild(0).gameObject.activeSelf);
        play.Invoke(frame, null);
        Host.Step(0.1f);
        Assert.True(go.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(MeshOf(go).colors[0].r > 0.99f, "the colour starts again at the gradient's start");
    }

    [Fact]
    public void TextureOffsetsFollowTime()
    {
        Host.Reset();
        // One material is shared by both renderers; the offsets asserted on it stay 0, so
        // scrolling is applied to the renderers' own instances.
        Material shared = new Material();
        GameObject cloud = new GameObject("cloud");
        MeshRenderer r = cloud.AddComponent<MeshRenderer>();
        r.material = shared;
        cloud.AddComponent<CloudFlow>().m_SpeedU = 0.5f;
        GameObject sky = new GameObject("sky");
        MeshRenderer r2 = sky.AddComponent<MeshRenderer>();
        r2.materials = new[] { shared, shared };
        ScrollBehaviour scroll = sky.AddComponent<ScrollBehaviour>();
        scroll.materialIndex = 1;

        // With timeScale 2, two 0.25 s steps are 1 s of game time. CloudFlow at speed 0.5 reaches
        // 0.5, and ScrollBehaviour's material 1 reaches 1.
        Time.timeScale = 2;
        Host.Step(0.25f);
        Host.Step(0.25f);
        Assert.Equal(0.5f, r.material.mainTextureOffset.x, 4);
        Assert.Equal(1f, r2.materials[1].mainTextureOffset.x, 4);
        Assert.Equal(0f, shared.mainTextureOffset.x);

        // While disabled, the offset stays at 1. Once re-enabled, it jumps to 2, matching the 2 s
        // of game time elapsed, so it follows total time rather than summing steps; the cloud
        // likewise reaches 1.
        r2.enabled = false;
        Host.Step(0.25f);
        Assert.Equal(1f, r2.materials[1].mainTextureOffset.x, 4);
        r2.enabled = true;
        Host.Step(0.25f);
        Assert.Equal(2f, r2.materials[1].mainTextureOffset.x, 4);
        Assert.Equal(1f, r.material.mainTextureOffset.x, 4);
    }

    /// <summary>
    /// Writes pairs from files (name at even index, text at odd) into a new temp folder. It then
    /// resets the Host and points resources at the folder, so loads read these files.
    /// </summary>
    static string Resources(params string[] files)
    {
        string dir = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        for (int i = 0; i < files.Length; i += 2) File.WriteAllText(Path.Combine(dir, files[i]), files[i + 1]);
        Host.Reset();
        Host.resourcesPath = dir;
        return dir;
    }

    [Fact]
    public void ParticlesAndAnimationsPlayOnceThenLoop()
    {
        // Each line is an object: indentation nests children, '|' separates components with their
        // settings, and active=false starts the object inactive.
        Resources("fx.prefab", "fx | ParticleAndAnimation | ParticleSystem\n  body | Animation clips=spin:1,idle:2\n  hidden active=false | ParticleSystem | Animation clips=boom:0.5\n");
        GameObject fx = (GameObject)Object.Instantiate(UnityEngine.Resources.Load("fx"));
        Host.Step(0.1f);
        ParticleSystem[] ps = fx.transform.GetComponentsInChildren<ParticleSystem>(true);
        Animation[] anims = fx.transform.GetComponentsInChildren<Animation>(true);
        Assert.Equal(2, ps.Length);
        Assert.Equal(2, anims.Length);
        // At first both particle systems play without looping and both animations play once,
        // including those under the inactive child.
        Assert.All(ps, p => Assert.True(p._playing && !p.loop));
        Assert.All(anims, a => Assert.True(a.isPlaying && a.wrapMode == WrapMode.Once));
        Assert.Equal(2f, anims[0].GetClip("idle").length);
        Host.Step(1f);
        // After 1.1 s the first object's animation has stopped; the inactive object's animation
        // has not run its course and still counts as playing.
        Assert.False(anims[0].isPlaying);
        Assert.True(anims[1].isPlaying, "an inactive object's animation waits");

        // PlayLoop makes the particles loop and keeps the animations going; after 1.5 s the 1 s
        // spin clip has wrapped round to 0.5.
        fx.GetComponent<ParticleAndAnimation>().PlayLoop();
        Host.Step(1.5f);
        Assert.All(ps, p => Assert.True(p._playing && p.loop));
        Assert.True(anims[0].isPlaying);
        Assert.Equal(0.5f, anims[0]["spin"].time, 3);
    }

    [Fact]
    public void LayoutFieldsLeftUnsetGetUnityDefaultsGradientsAndCurvesTheirTextForm()
    {
        // Components set only some fields. '@path' names another object by path from the root and
        // '[a;b]' is a list. A gradient is colour@time pairs and a curve is time:value pairs.
        Resources("set.prefab", "set\n  ring | ahWaveFrame _material=glow | BoxCollider size=10,6,1\n  snake | ahSnake _segmentInterval=0.01 _bindObj=@set/snake\n  delay | UIDelayToken\n" +
            "  animal | Animation clips=walk:1 | HOPath points=[0,0,0;4,3,0] | MoveAnimal movePose=[walk] sleepPose=[walk]\n" +
            "  lit | ahWaveFrame _material=glow _color=1,0,0,1@0;0,0,1,1@1 _wave=0:0;1:2 | BoxCollider size=10,6,1\n");
        StringWriter output = new StringWriter();
        TextWriter stdout = Console.Out;
        // Console output is captured so the test can check no error is printed while these objects
        // run.
        Console.SetOut(output);
        GameObject go = (GameObject)Object.Instantiate(UnityEngine.Resources.Load("set"));
        try
        {
            go.GetComponentInChildren<ahSnake>().Play();
            for (int i = 0; i < 4; i++) { Thread.Sleep(15); Host.Step(1 / 30f); }
            Host.Send(GameObject.Find("animal"), "OnMouseDown", null);
        }
        finally { Console.SetOut(stdout); }
        Assert.DoesNotContain("Error", output.ToString());
        // An unset _color gives white. lit's gradient ends at blue, and its 0:0;1:2 curve gives 1
        // at 0.5.
        Assert.Equal(Color.white, MeshOf(GameObject.Find("ring")).colors[0]);
        ahWaveFrame lit = GameObject.Find("lit").GetComponent<ahWaveFrame>();
        Assert.Equal(Rgb(0, 0, 1), lit._color.Evaluate(1));
        Assert.Equal(1f, lit._wave.Evaluate(0.5f));
    }

    [Fact]
    public void PrefabValuesAndReferencesAndInstantiateRemapsThem()
    {
        // '#' lines are skipped and names may contain spaces, as in "four four". '@wave/four
        // four/d1' addresses such a name, and 'prefab:digit' refers to another prefab asset.
        Resources("digit.prefab", "digit | MeshRenderer material=tint\n", "note.txt", "text here",
            "wave.prefab", "# the wave board\n" +
            "wave layer=8 pos=1,2,3 | ShowWave3D 十个数字=[prefab:digit;@wave/three/d0] 三字组=@wave/three 三字组dummy=@wave/three/d0 四字组=@wave/four four 四字组dummy0=@wave/four four/d1\n" +
            "  three\n    d0 rot=0,90,0 scale=2,2,2\n  four four active=false\n    d1 | ahWaveFrame | BoxCollider size=2,1,1 center=0,0.5,0\n" +
            "  snake | ahSnake _life=2.5 _isLoop=false snakeType=Sphere radius=2,3,4 _bindObj=@wave/three\n");
        // Load returns the same template each time and does not place it in the scene. A wrong
        // type or a missing name gives null, and a .txt file loads as a TextAsset.
        GameObject template = UnityEngine.Resources.Load<GameObject>("wave");
        Assert.Same(template, UnityEngine.Resources.Load("wave"));
        Assert.Null(GameObject.Find("wave"));
        Assert.Null(UnityEngine.Resources.Load<Texture>("wave"));
        Assert.Null(UnityEngine.Resources.Load("missing"));
        Assert.Equal("text here", UnityEngine.Resources.Load<TextAsset>("note").text);

        GameObject go = (GameObject)Object.Instantiate(template);
        ShowWave3D show = go.GetComponent<ShowWave3D>();
        Transform three = go.transform.GetChild(0);
        // Instantiate appends "(Clone)" and points @ references at the copy's own objects, while
        // the prefab: entry stays the shared asset.
        Assert.Equal("wave(Clone)", go.name);
        Assert.Same(three.gameObject, show.三字组);
        Assert.Same(three.GetChild(0), show.三字组dummy);
        Assert.Same(UnityEngine.Resources.Load("digit"), show.十个数字[0]);
        // Reading material gives an instance named with " (Instance)".
        Assert.Equal("tint (Instance)", show.十个数字[0].GetComponent<Renderer>().material.name);
        Assert.Same(three.GetChild(0).gameObject, show.十个数字[1]);
        Assert.False(show.四字组.activeSelf);
        Assert.Equal(new Vector3(2, 1, 1), Assert.Single(show.四字组dummy0.GetComponentsInChildren<BoxCollider>(true)).size);
        Assert.Equal(8, go.layer);
        // d0's world position comes from the root's pos=1,2,3, and its rotation from its own rot.
        Assert.Equal(new Vector3(1, 2, 3), show.三字组dummy.position);
        Assert.Equal(90f, show.三字组dummy.eulerAngles.y, 3);
        ahSnake snake = go.GetComponentInChildren<ahSnake>();
        Assert.Equal(2.5f, snake._life);
        Assert.False(snake._isLoop);
        Assert.Equal(ahSnake.eSnakeType.Sphere, snake.snakeType);
        Assert.Equal(new Vector3(2, 3, 4), snake.radius);
        Assert.Same(three.gameObject, snake._bindObj);

        // Find accepts an absolute path with a leading slash and a relative path, and finds
        // nothing for d1, which sits under an inactive object.
        Assert.Same(three.GetChild(0).gameObject, GameObject.Find("/wave(Clone)/three/d0"));
        Assert.Same(three.GetChild(0).gameObject, GameObject.Find("three/d0"));
        Assert.Null(GameObject.Find("d1"));
        // re-parenting keeps the world pose
        three.GetChild(0).parent = null;
        // Detached, d0's local values equal its former world pose.
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("d0").transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), GameObject.Find("d0").transform.localScale);
    }

    /// <summary>
    /// Logs each lifecycle and event callback with the object's name. An object named "bad" throws
    /// in Update so the test can see the exception reported without the step failing.
    /// </summary>
    public class Probe : MonoBehaviour
    {
        public static List<string> log = new List<string>();
        void Awake() { log.Add(name + " Awake"); }
        void OnEnable() { log.Add(name + " OnEnable"); }
        void Start() { log.Add(name + " Start"); }
        void Update() { log.Add(name + " Update"); if (name == "bad") throw new InvalidOperationException("boom"); }
        void OnDisable() { log.Add(name + " OnDisable"); }
        void OnDestroy() { log.Add(name + " OnDestroy"); }
        void OnTriggerEnter(Collider other) { log.Add(name + " enters " + other.name); }
        void OnMouseDown() { log.Add(name + " clicked"); }
        /// <summary>
        /// Logs each resume with Time.time: after one frame, after a 0.5 s wait in game time, and
        /// after a nested coroutine finishes.
        /// </summary>
        public IEnumerator Routine()
        {
            log.Add("r0");
            yield return null;
            log.Add("r1 " + Time.time);
            yield return new WaitForSeconds(0.5f);
            log.Add("r2 " + Time.time);
            yield return StartCoroutine(Inner());
            log.Add("r3 " + Time.time);
        }
        IEnumerator Inner() { yield return 1; log.Add("inner " + Time.time); }
    }

    /// <summary>
    /// Returns a copy of the log and clears it.
    /// </summary>
    static List<string> Take() { List<string> l = new List<string>(Probe.log); Probe.log.Clear(); return l; }

    [Fact]
    public void LifecycleCoroutinesAndDestroyAtFrameEnd()
    {
        Host.Reset();
        Probe.log.Clear();
        Probe a = new GameObject("a").AddComponent<Probe>();
        GameObject b = new GameObject("b");
        // Adding a component to an inactive object runs no callbacks, so only a's Awake and
        // OnEnable are logged.
        b.SetActive(false);
        b.AddComponent<Probe>();
        Assert.Equal(new[] { "a Awake", "a OnEnable" }, Take());
        b.SetActive(true);
        new GameObject("bad").AddComponent<Probe>();
        Take();
        StringWriter output = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(output);
        // In the first step all three Starts run before any Update. The exception from bad is
        // printed and does not escape Step.
        try { Host.Step(0.25f); } finally { Console.SetOut(stdout); }
        Assert.Equal(new[] { "a Start", "b Start", "bad Start", "a Update", "b Update", "bad Update" }, Take());
        Assert.Contains("boom", output.ToString());
        Object.Destroy(GameObject.Find("bad"));

        // With timeScale 0.5 each 0.5 s step is 0.25 s of game time, taking Time.time from 0.25 to
        // 0.5, 0.75, 1 and 1.25. r0 runs inside StartCoroutine and r1 comes one frame later at
        // 0.5. The wait ends at 1, and the nested routine's one-frame yield puts inner and r3 at
        // 1.25.
        Time.timeScale = 0.5f;
        a.StartCoroutine(a.Routine());
        Assert.Equal(new[] { "r0" }, Take());
        Host.Step(0.5f);
        Host.Step(0.5f);
        Host.Step(0.5f);
        Host.Step(0.5f);
        Assert.Equal(new[] { "r1 0.5", "r2 1", "inner 1.25", "r3 1.25" }, Take().FindAll(s => s[0] == 'r' || s[0] == 'i'));

        // Destroy takes effect at the end of the frame: a still exists until the next step, which
        // then logs OnDisable and OnDestroy.
        Object.Destroy(a.gameObject);
        // The 1 s delay is in game time: it is due at 2.25. After the 0.2 s step and one 1 s step,
        // time is 1.85 and b remains; the next step reaches 2.35 and b is gone.
        Object.Destroy(b, 1f);
        Assert.True(a);
        Host.Step(0.2f);
        Assert.False(a);
        Assert.Null(GameObject.Find("a"));
        Assert.Equal(new[] { "a OnDisable", "a OnDestroy" }, Take().FindAll(s => s[0] == 'a' && !s.EndsWith("Update")));
        Host.Step(1f);
        Assert.True(b);
        Host.Step(1f);
        Assert.False(b);
    }

    [Fact]
    public void CameraPhysicsClicksAndTriggers()
    {
        Host.Reset();
        Probe.log.Clear();
        GameObject camObj = new GameObject("cam") { tag = "MainCamera" };
        camObj.transform.position = new Vector3(0, 0, -10);
        Camera cam = camObj.AddComponent<Camera>();
        Assert.Same(cam, Camera.main);
        // The asserts imply a 960x640 screen. Seen from z=-10 a point at z=0 has depth 10, and
        // (7.5,5) maps to the top-right corner. The centre (480,320) maps back to the origin.
        Assert.Equal(new Vector3(960, 640, 10), cam.WorldToScreenPoint(new Vector3(7.5f, 5, 0)));
        Assert.Equal(new Vector3(0, 0, 0), cam.ScreenToWorldPoint(new Vector3(480, 320, 10)));

        GameObject box = new GameObject("box") { layer = 8 };
        box.transform.position = new Vector3(2, 1, 0);
        box.AddComponent<BoxCollider>();
        box.AddComponent<Probe>();
        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(cam.WorldToScreenPoint(new Vector3(2, 1, 0)));
        // The ray hits only when layer 8 is in the mask.
        Assert.True(Physics.Raycast(ray, out hit, 100, 1 << 8));
        Assert.Same(box, hit.collider.gameObject);
        Assert.False(Physics.Raycast(ray, out hit, 100, 1 << 9));
        // The box is 1 unit wide at (2,1), so its top face is at y=1.5, 1.5 from (2,3). A 1.6
        // radius overlaps it and 1.4 does not.
        Assert.Single(Physics.OverlapSphere(new Vector3(2, 3, 0), 1.6f, -1));
        Assert.Empty(Physics.OverlapSphere(new Vector3(2, 3, 0), 1.4f, -1));
        // A 0.5 radius sphere swept along x at y=1.8 reaches down to 1.3, below the box top at
        // 1.5, so it hits.
        Assert.Single(Physics.SphereCastAll(new Vector3(-5, 1.8f, 0), 0.5f, new Vector3(1, 0, 0), 20, -1));

        Host.mousePosition = cam.WorldToScreenPoint(new Vector3(2, 1, 0));
        Host.mouseButtons[0] = true;
        Host.Step(0.1f);
        Host.Step(0.1f);
        // The button stays down over two steps, but OnMouseDown is logged once, for the press.
        Assert.Single(Take().FindAll(s => s == "box clicked"));

        GameObject mover = new GameObject("mover");
        mover.transform.position = new Vector3(10, 1, 0);
        // A trigger collider with a Rigidbody: moving it into the box at (2.5,1) logs
        // OnTriggerEnter on the box once across two steps.
        mover.AddComponent<BoxCollider>().isTrigger = true;
        mover.AddComponent<Rigidbody>();
        Host.Step(0.1f);
        mover.transform.position = new Vector3(2.5f, 1, 0);
        Host.Step(0.1f);
        Host.Step(0.1f);
        Assert.Equal(new[] { "box enters mover" }, Take().FindAll(s => s.Contains("enters")));
    }
}
