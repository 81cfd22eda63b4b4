/*
 * Runs the fight as a chain of stages read from TableTask rows. Load or Next hands a row to _Load,
 * which resets per-stage state and calls LoadScene. LoadScene reuses or swaps the scene, then
 * ShowTitle, and after a delay LoadTable, which runs the create tokens and either spawns a boss
 * (LoadBoss) or calls StartRun. OnUpdate then advances the order tokens until the deadline passes
 * or the field empties, and Next picks the following row. A change between flying and ground
 * stages goes through TokenSceneSwitchAni, which plays an animation and calls _Load itself. Most
 * state is static and shared with callers, so Init must run before GetCreatePos, getPlayerRandPos
 * or taskMonster are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameTask : GameObj
{
    static GameTask _inst;
    /// <summary>
    /// Each construction overwrites the static instance, so I() returns the most recently created
    /// GameTask, or null before any exists.
    /// </summary>
    public GameTask()
    {
        _inst = this;
    }

    public static GameTask I()
    {
        return _inst;
    }
    /// <summary>
    /// Create boxes keyed by child name under "碰撞盒". Init fills this map and never clears it, so a
    /// second Init, or two children with the same name, make Dictionary.Add throw.
    /// </summary>
    static Dictionary<string, Transform> _createBox = new Dictionary<string, Transform>();
    static TableTask _table;
    /// <summary>
    /// Stage tokens (create, order, start, title delays) run here, and Next clears it when a stage
    /// ends.
    /// </summary>
    static TokenIntance _tokenInstance = new TokenIntance();
    /// <summary>
    /// Drop tokens run here. Only Clear empties it, so drop timers outlive the stage that started
    /// them.
    /// </summary>
    static TokenIntance _tokenDrop = new TokenIntance();
    /// <summary>
    /// Stage deadline in runTime.time. float.MaxValue means none, and OnBossDie sets it to the
    /// current time so the stage ends.
    /// </summary>
    float _timeTotal = 0;
    /// <summary>
    /// Next time OnUpdate checks for an empty field when no order token is active.
    /// </summary>
    float _timeCheckMonster = 0;
    int _waveNum = 0;
    int _tokenOrderIndex = 0;
    TokenBase _tokenOrder = null;
    /// <summary>
    /// Null until the first scene loads. Afterwards it holds the fly flag of the loaded scene, so
    /// LoadScene can skip reloading when the next stage matches.
    /// </summary>
    bool? _isSceneFly = null;
    string _sceneName;

    string _bossId;

    static GameRunTime _gameRunTime = new GameRunTime();
    State _state = State.None;
    static DropParam _dropParam = new DropParam();
     
    static bool _hasBoss = false;
    static int _monsterLimit = 20;
    public static int monsterLimit { get { return _monsterLimit; } }
    static bool _allowFire
        = false;
    public static bool allowFire
    {
        get { return _allowFire; }
        set { _allowFire = value; }
    }
    public static bool hasBoss { get { return _hasBoss; } }

    static double _hpRate = 1;
    static double _hpBossRate = 1;
    public static double hpRate { get { return _hpRate; } }
    public static double hpBossRate { get { return _hpBossRate; } }

    public static RunTime runTime { get { return _gameRunTime; } }
    public static bool isPause { get { return !_gameRunTime.isRun; } set { _gameRunTime.isRun = !value; } }

    public static TokenIntance tokenInstance { get { return _tokenInstance; } }

    static int _taskRunIndex = 0;

    static Transform _playerBox;
    static ColliderRandPos _playerRandPos;

    GameFly _fly = new GameFly();
    public GameFly fly { get { return _fly; } }

    static MonsterObj _taskMonster;
    static TableMonster _lastBossTable;
    static Monster _boss;
    public static TableMonster lastBossTable { get { return _lastBossTable; } }
    static TokenScript _bossScript;
    public static Monster boss { get { return _boss; } set{ _boss = value; } }
    public static TokenScript bossScript { get { return _bossScript; } }
    public static bool 允许掉落卡牌 = true;
    public static bool 允许掉落钻石 = true;

    /// <summary>
    /// Builds the create-box map, the player's random-position area and the stage's state-carrying
    /// MonsterObj from scene objects. If "碰撞盒", "平台" or "Scene/" is missing, GameObject.Find yields
    /// null and the .transform access throws.
    /// </summary>
    public static void Init()
    {
        //怪物碰撞盒
        Transform cbs = GameObject.Find("碰撞盒").transform;
        for (int i = 0, max = cbs.childCount; i < max; i++)
        {
            Transform child = cbs.GetChild(i);
            _createBox.Add(child.name, child);
        }
        //玩家碰撞盒
        _playerBox = GameObject.Find("平台").transform;
        _playerRandPos = new ColliderRandPos();
        _playerRandPos.SetObject(_playerBox);

        // The nested initializer sets transform.parent on the new object before MonsterObj is
        // attached. The result is an invisible carrier for stage-wide states and the start token.
        _taskMonster = new GameObject() { transform = { parent = GameObject.Find("Scene/").transform }, name = "taskMonster" }.AddComponent<MonsterObj>();

    }
    public static Vector3 getPlayerRandPos()
    {
        return _playerRandPos.GetRandPos();
    }

    public static TableTask table { get { return _table; } }
    public static int taskRunIndex { get { return _taskRunIndex; } }

    public int waveNum { get { return _waveNum; } }

    public string bossId { get { return _bossId; } }

    public static MonsterObj taskMonster { get { return _taskMonster; } }

    /// <summary>
    /// Runs every die-drop token for the killed monster into _tokenDrop. The shared static
    /// _dropParam only has isBoss overwritten, so each call sees the flag of the latest kill.
    /// </summary>
    public void OnDrop(Monster monster, bool isBoss = false)
    {
        _dropParam.isBoss = isBoss;
        for (int i = 0; i < _table.tokenDropDie.Length; i++)
            _table.tokenDropDie[i].Exec(monster, _dropParam, _tokenDrop);
    }


    /// <summary>
    /// An unknown id returns false and leaves everything unchanged. A valid id restarts the wave
    /// count and boss state, so waveNum counts from this stage.
    /// </summary>
    public override bool Load(uint id, object param)
    {
        TableTask t = TableTask.Get(id);
        if (t == null)
            return false;

        _lastBossTable = null;
        _hasBoss = false;
        _waveNum = 0;

        UIFightWave.I().Clear();

        _Load(t);
        return true;
    }
    static uint _tableID = 0;

    public static uint tableId { get { return _tableID; } }
    /// <summary>
    /// Shared by Load and the stage chain. Every call bumps _taskRunIndex, turns firing off and
    /// puts the state in Load, so OnUpdate does no stage logic until StartRun.
    /// </summary>
    private void _Load(TableTask t)
    {
        if (t == null)
            return;
        允许掉落卡牌 = true;
        _taskRunIndex++;
        _hasBoss = false;
        _allowFire = false;//禁止射击
        _state = State.Load;
        _table = t;
        _tableID = _table.id;
        if (_table.addWaveNum)
        {
            // Only rows flagged addWaveNum count as a wave. Two such rows after Load give waveNum
            // 2.
            _waveNum++;
        }

        UIFight.I().OnLoadTask(t);
 
        _hpRate = _table.血量系数;
        _hpBossRate = _table.BOSS血量系数;
        UIFight.I().ResetBossAngleIcon();


        // Both checks stay out of reach while the scene and title load. LoadTable sets the real
        // values.
        _timeTotal = _timeCheckMonster = float.MaxValue;

        LoadScene();
    }
    /// <summary>
    /// The title token runs before _bossId is read. With a title, LoadTable follows after 3.5
    /// seconds, otherwise after 3 frames.
    /// </summary>
    void ShowTitle()
    {
        //因为显示过程中 可能会 加载boss

        if (_table.tokenTitle != null)
        {
            _table.tokenTitle.Exec(null, EventArgs.Empty, _tokenInstance);
        }

        _bossId = _table.boss;
        if (!string.IsNullOrEmpty(_table.title))
        {
            UIFight.I().ShowTitle(_waveNum, _bossId);
            SKY.DelayAction.Exec(3.5f, LoadTable, null, null, _tokenInstance);
        }
        else
            SKY.DelayAction.ExecFrame(3, LoadTable, null, _tokenInstance);
    }
    /// <summary>
    /// When the fly flag matches the loaded scene, the scene is kept and only the title and music
    /// restart. Otherwise a scene name is chosen and loaded behind the switch screen.
    /// </summary>
    void LoadScene()
    {
        if (_isSceneFly != null)
        {
            if (_isSceneFly == _table.isFly)
            {
                ShowTitle();
                Sound.I().PlayMusic(_table.music.Rand(), true);
                return;
            }
        }

        _isSceneFly = _table.isFly;

        if (_table.id <= 1)
        {
            // The first stage (id 0 or 1) picks from SCENE_TASK_1 and remembers the pick, so later
            // ground stages can avoid the same backdrop.
            _firstSceneName = _sceneName = Define.SCENE_TASK_1.CalcOne();
        }
        else if (_table.isFly)
        {
            _sceneName = Define.SCENE_FLY;
        }
        else
        {
            _sceneName = Define.SCENE_NORMAL.CalcOne();
            if (_firstSceneName == _sceneName)//同上个关卡背景相同 重新获取一次
            {
                // A single retry, so the same name can still come back from CalcOne.
                _sceneName = string.Empty;
                _sceneName = Define.SCENE_NORMAL.CalcOne();
            }

        }
        _loadRequest = null;

        // The first delegate empties the scene root and starts the async load. The second returns
        // false until _loadRequest.isDone.
        UISceneSwitch.I().Show(delegate
        {
            Scene.sceneRoot.gameObject.DelChilds(true);
            _loadRequest = Resources.LoadAsync("scene/" + _sceneName);
        }, delegate
        {
            if (_loadRequest.isDone)
            {
                Sound.I().PlayMusic(_table.music.Rand(), true);
                DelayAction.Exec(0.5f, delegate
                {
                    //因为显示过程中 可能会 加载boss
                    ShowTitle();
                });

                UnityEngine.Object o = _loadRequest.asset;
                // A null asset still returns true: music and the delayed title still run, with an
                // empty scene root.
                if (o == null) return true;
                GameObject go = GameObject.Instantiate(o) as GameObject;
                go.transform.parent = Scene.sceneRoot;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;

                return true;
            }
            return false;
        });




    }
    public void OnBossDie()
    {
        _hasBoss = false;
        _allowFire = false;
        // the boss takes the field with it (the monsters and their bullets): the running order stops, no
        // other follows (the deadline is now), and the empty field ends the stage
        TokenTime order = _tokenOrder as TokenTime;
        if (order != null) order.PopSelf();
        // With the deadline at now, OnUpdate sends an active order straight to its empty-field
        // check. Without an order, the deadline check calls Next on the next run frame.
        _timeTotal = runTime.time;
        Scene.I().ClearMonster();
        Scene.I().ClearBullet();
    }
    /// <summary>
    /// Spawns the boss at the "顶正中" box (the origin if that key is missing). Its ai must be an
    /// AiScript, because the cast result is dereferenced at once. It then starts the run.
    /// </summary>
    public void LoadBoss()
    {
        DropParse.I().var.Clear();
        _hasBoss = true;
        _allowFire = false;//禁止射击
       // The card root is shown for ground boss stages and hidden for flying ones.
       UIFight.I().cardRoot.gameObject.SetActive(!_table.isFly);

        _boss = TableMonster.Create(_bossId, GetCreatePos("顶正中"), true);
        // Firing stays off for TASK_ALLOW_FIRE_TIME after the boss spawns; a stage without a boss
        // sets it on in LoadTable.
        DelayAction.Exec(Define.TASK_ALLOW_FIRE_TIME, () =>
        {
            _allowFire = true;
        });
        _boss.isAlwaysSpeed = true;
        _boss.colliderType = MonsterObj.ColliderType.Action;
        // Faces the boss along +y from its own position.
        _boss.Look(_boss.trans.position + Vector3.up, 0);

        _bossScript = (_boss.ai as AiScript).script.script.owner;
        _lastBossTable = _boss.table;
        StartRun();
    }
    /// <summary>
    /// Arms the deadline and empty-field check from the current run time, preloads and runs the
    /// create tokens, then branches on whether the row named a boss.
    /// </summary>
    void LoadTable()
    {
        UIFight.I().isShowBossDieBox = false;


        // Example: at runTime.time 40 with timeTotal 60 the deadline is 100. A timeTotal of 0 or
        // less means no deadline.
        _timeTotal = _table.timeTotal > 0 ? runTime.time + _table.timeTotal : float.MaxValue;

        // With isCheckMonsterDie the first empty-field check comes 0.5 s later. Otherwise 0 makes
        // it due on the first run frame. Either way OnUpdate then checks once per second.
        _timeCheckMonster = _table.isCheckMonsterDie ? runTime.time + 0.5f : 0;

        Preload(_table.tokenCreate);
        Preload(_table.tokenOrder);
        for (int i = 0; i < _table.tokenCreate.Length; i++)
        {
            if (_table.tokenCreate[i] != null)
                _table.tokenCreate[i].Exec(this, EventArgs.Empty, _tokenInstance);
        }
        if (!string.IsNullOrEmpty(_bossId))
            LoadBoss();
        else
        {
            UIFight.I().cardRoot.gameObject.SetActive(false);
            // a stage without a boss fires and runs at once (a flying one once its ship is there)
            _allowFire = true;
            if (!_table.isFly) StartRun();
        }
    }
    // the stage's create tokens plan their monsters before they run
    static void Preload(TokenBase[] tokens)
    {
        for (int i = 0; i < tokens.Length; i++)
        {
            TokenTaskCreate create = tokens[i] as TokenTaskCreate;
            if (create != null) create.Preload();
        }
    }
    /// <summary>
    /// Sets the state to Run, which OnUpdate needs to act. It starts the first order token,
    /// replaces wave states on the stage carrier, runs the start token and row states, and starts
    /// the drop tokens.
    /// </summary>
    void StartRun()
    {
        _state = State.Run;

        if (_table.tokenOrder.Length > 0)
        {
            _tokenOrderIndex = 0;
            _tokenOrder = _table.tokenOrder[_tokenOrderIndex].Exec(this, EventArgs.Empty, _tokenInstance);
        }
        else
            _tokenOrder = null;

        _taskMonster.StateExpel(Define.STATE_TYPE_WAVE);
        if (_table.tokenStart != null)
        {
            _table.tokenStart.Exec(this, new AttrParam(_taskMonster, null, 0), _tokenInstance);
        }
        if (_table.states.Length > 0)
        {
            AttrParam p = new AttrParam(_taskMonster, null, 0);
            for (int i = 0; i < _table.states.Length; i++)
            {
                _taskMonster.StateAdd(_table.states[i], p);
            }
        }

        for (int i = 0; i < _table.tokenDropDie.Length; i++)
            _table.tokenDropDie[i].Exec(null, _dropParam, _tokenInstance);
        for (int i = 0; i < _table.tokenDropTime.Length; i++)
            _table.tokenDropTime[i].Exec(null, _dropParam, _tokenDrop);

    }
    /// <summary>
    /// Returns a random point inside the named create box, or Vector3.zero for an unknown key.
    /// </summary>
    public static Vector3 GetCreatePos(string posKey)
    {
        Transform pos;
        if (_createBox.TryGetValue(posKey, out pos))
            return ColliderRandPos.Rand(pos);
        return Vector3.zero;
    }
    /// <summary>
    /// GetMouseButton is true on every frame the button is held, so a held press keeps clicking
    /// items under the cursor. Touches over UI are ignored.
    /// </summary>
    void ClickItem()
    {
        if (!UICamera.isOverUI && Input.GetMouseButton(0))
        {
            Ray ray = Scene.fightCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only the item layer is hit, and the hit object must carry an Item component.
            if (Physics.Raycast(ray, out hit, 100000, 1 << Define.layerItem))
            {
                hit.collider.gameObject.GetComponent<Item>().MouseClick();
            }
        }
    }
    /// <summary>
    /// Both token instances tick every frame, even when not in Run, so delays and animations keep
    /// going during loading, waves and switches.
    /// </summary>
    public override void OnUpdate()
    {
        ClickItem();
        _tokenInstance.OnUpdate();
        _tokenDrop.OnUpdate();
        if (_state != State.Run)
            return;

        if (_table == null)
            return;
        // While the fly layer reports true, the stage's order and end checks are skipped for that
        // frame.
        if (_fly.Update())
            return;

        if (_tokenOrder != null)
        {
            // A finished order before the deadline starts the next one. Anything else, including
            // an order still running, ends the stage once no monsters remain under monsterRoot.
            if (!_tokenOrder.isRun && _timeTotal > runTime.time)
            {

                if (runTime.time < _timeTotal && !_tokenOrder.isRun)//因该没有等待死亡完毕 就直接下个顺序
                {
                    // Orders cycle: with three orders, index 2 wraps to 0, so the stage repeats
                    // them until the deadline.
                    _tokenOrderIndex++; if (_tokenOrderIndex >= _table.tokenOrder.Length) _tokenOrderIndex = 0;
                    _tokenOrder = _table.tokenOrder[_tokenOrderIndex].Exec(this, EventArgs.Empty, _tokenInstance);
                }
            }
            else
            {
                if (Scene.monsterRoot.childCount == 0)
                {
                    _tokenOrder = null;
                    Next();
                }
            }
        }
        else
        {
            if (runTime.time >= _timeCheckMonster)
            {
                //触发检查怪物死亡
                _timeCheckMonster = runTime.time + 1;

                // With no orders, the stage ends only when the field is empty and no stage token
                // is still pending.
                if (Scene.monsterRoot.childCount == 0 && _tokenInstance.isEmpty)
                {
                    Next(); return;
                }
            }
            if (runTime.time >= _timeTotal)
            {
                Next(); return;
            }
        }
    }


    /// <summary>
    /// Picks the next row: normally id + 1, but the row at LOOP_TASK_ID.x jumps back to
    /// LOOP_TASK_ID.y so the chain loops.
    /// </summary>
    void Next()
    {
        // the stage's tokens end with it: monsters it was still creating are no longer created
        _tokenInstance.Clear(true);
        uint nextId = _table.id + 1;
        if (_table.id == TableTask.LOOP_TASK_ID.x)
            nextId = (uint)TableTask.LOOP_TASK_ID.y;
        if (_table.isWaveReport)
        {
            _state = State.Wave;
            // A wave report pauses run time and removes the team objects. The callback resumes
            // time before loading, so the next stage's delays measure from there.
            _gameRunTime.isRun = false;
            Scene.teamRoot.gameObject.DelChilds(true);
            UIFight.I().ShowWave(_table, _waveNum, () =>
           {
               _gameRunTime.isRun = true;
               _LoadNext(TableTask.Get(nextId));
           });
        }
        else
            _LoadNext(TableTask.Get(nextId));
    }

    /// <summary>
    /// When the fly flag differs from the current row, the row is stored and TokenSceneSwitchAni
    /// calls _Load from inside its animation. Otherwise _Load runs at once.
    /// </summary>
    void _LoadNext(TableTask t)
    {
        if (_table != null && _table.isFly != t.isFly)
        {
            _table = t;
            _state = State.Switch;
            new TokenSceneSwitchAni().Exec(this, null);
        }
        else
            _Load(t);
    }
    /// <summary>
    /// Plays the ground-to-fly or fly-to-ground switch. It reads the outer static _table, already
    /// set to the incoming row by _LoadNext.
    /// </summary>
    public class TokenSceneSwitchAni : Token
    {
        protected override bool Ready(object sender, object e)
        {
            GameTask t = (GameTask)(sender);
            if (_table.isFly)
            {
                Transform trans = UnityTool.LoadPrefab("scene/ani/flynext").transform;
                Transform tail = UnityTool.Find(trans, "tail");

                float z = -15;
                trans.position = new Vector3(0, -12, z);
                Sequence seq = new Sequence();
                seq.Append(HOTween.To(trans, 0.3f, new TweenParms().Prop("position", new Vector3(0, -7, z)).Ease(EaseType.EaseOutCirc)));
                seq.Append(HOTween.To(tail, 0.1f, new TweenParms().Prop("localScale", new Vector3(0, 1, 1))));
                seq.Append(HOTween.To(trans, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 0.8f)));
                seq.AppendCallback(delegate { Player.I().SetShow(false); });
                seq.AppendInterval(0.5f);
                seq.Append(HOTween.To(trans, 0.1f, new TweenParms().Prop("localScale", Vector3.one)));
                seq.Append(HOTween.To(tail, 0.1f, new TweenParms().Prop("localScale", Vector3.one)));
                seq.Append(HOTween.To(trans, 0.5f, new TweenParms().Prop("position", new Vector3(0, 17, z)).Ease(EaseType.EaseInCirc)));
                //切换场景特效
                seq.AppendCallback(delegate { t._Load(_table); });

                //等待场景切换
                seq.AppendInterval(1.1f);
                seq.AppendCallback(LiftToFlyLayer);
                seq.AppendInterval(1.2f);
                seq.AppendCallback(delegate
                {
                    UnityEngine.Object.Destroy(trans.gameObject);


                    // The player ship spawns at y 985 and moves to y 994 at speed 5, inside the
                    // lifted fly layer.
                    Monster main = TableMonster.Create("主角飞船", new Vector3(0, 985, 0), false);

                    main.gameObject.SetActive(true);
                    main.gameObject.tag = Define.tagFlyShip;
                    main.gameObject.layer = Define.layerFlyShip;
                    main.SwitchAction(new ActionMoveJoystick(), true);
                    main.SwitchAction(new ActionMoveTarget(main, new Vector3(0, 994, 0f), 5f), false);
                    main.attr.set(Attr.POWER, 10);
                    //切换飞行场景
                    HOTween.To(Scene.fightCamera, 0.5f, new TweenParms().Prop("orthographicSize", 16).Delay(2)
                        .OnComplete(delegate
                        {
                                //关卡战机的控制方式,飞机浮动,已经障碍左右移动,  开始判断游戏胜利,胜利就切换到下个关卡
                                t._fly.SetMain(main);
                            t._fly.Load();
                            t.StartRun();
                        }));
                });

                seq.PlayForward();
            }
            else
            {
                //离开
                Vector3 p = t._fly.flyMain.trans.position;
                p.y = 1250;
                t._fly.flyMain.SwitchAction(new ActionMoveTarget(t._fly.flyMain, p, 20), false);
                t._fly.flyMain.trans.localEulerAngles = Vector3.zero;
                Sequence seq = new Sequence();
                seq.AppendInterval(1f);

                seq.AppendCallback(delegate { t._Load(_table); });
                seq.AppendInterval(1.1f);
                seq.AppendCallback(delegate
                {
                    t._fly.Clear();
                    // Returns the camera to ground height, keeping x and z, to undo LiftToFlyLayer.
                    Vector3 fightCameraPos = Scene.fightCamera.transform.position; fightCameraPos.y = 0;
                    Scene.fightCamera.transform.position = fightCameraPos;

                    Scene.sceneRoot.transform.position = Vector3.zero;
                    Scene.itemRoot.transform.position = Vector3.zero;

                    Scene.防御圈.gameObject.SetActive(true);

                    Scene.fightCamera.orthographicSize = 10f;
                    UIFight.I().batteryHpRoot.SetActive(true);
                    Pedestal.ForEachPedstal(Pedestal_Show);

                    GC.Collect();//释放掉飞船的资源
                    Transform trans = UnityTool.LoadPrefab("scene/ani/flynext").transform;
                    Transform tail = UnityTool.Find(trans, "tail");

                    float z = -15;
                    trans.position = new Vector3(0, -17, z);
                    Sequence seq2 = new Sequence();
                    seq2.AppendInterval(0.5f);
                    seq2.Append(HOTween.To(trans, 0.3f, new TweenParms().Prop("position", new Vector3(0, -7, z)).Ease(EaseType.EaseOutCirc)));
                    seq2.Append(HOTween.To(tail, 0.1f, new TweenParms().Prop("localScale", new Vector3(0, 1, 1))));
                    seq2.Append(HOTween.To(trans, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 0.8f)));
                    //切换场景特效
                    seq2.AppendCallback(ShowPlayer);
                                                    //等待场景切换完成
                    seq2.AppendInterval(0.5f);
                    seq2.Append(HOTween.To(trans, 0.1f, new TweenParms().Prop("localScale", Vector3.one)));
                    seq2.Append(HOTween.To(tail, 0.1f, new TweenParms().Prop("localScale", Vector3.one)));
                    seq2.Append(HOTween.To(trans, 0.5f, new TweenParms().Prop("position", new Vector3(0, 17, z)).Ease(EaseType.EaseInCirc)));
                    seq2.AppendCallback(delegate { UnityEngine.Object.Destroy(trans.gameObject); });
                    seq2.PlayForward();
                });
                seq.PlayForward();

            }
            // Returns true as soon as the animation is queued; the sequences finish on their own.
            return true;
        }
        /// <summary>
        /// Moves the camera to FLY_OFFSET_Y (keeping x and z) and the scene and item roots to that
        /// height, then hides ground-only parts: the defence ring, battery HP and pedestals.
        /// </summary>
        static void LiftToFlyLayer()
        {
            Vector3 fightCameraPos = Scene.fightCamera.transform.position; fightCameraPos.y = Define.FLY_OFFSET_Y;
            Scene.fightCamera.transform.position = fightCameraPos;

            Vector3 pos = new Vector3(0, Define.FLY_OFFSET_Y, 0);
            Scene.sceneRoot.transform.position = pos;
            Scene.itemRoot.transform.position = pos;
            Scene.防御圈.gameObject.SetActive(false);
            UIFight.I().batteryHpRoot.SetActive(false);
            Pedestal.ForEachPedstal(Pedestal_Hide);
            GC.Collect();
        }
        static void Pedestal_Show(Pedestal p)
        {
            p.gameObject.SetActive(true);
        }
    }

    static void ShowPlayer()
    {
        Player.I().SetShow(true);
    }


    static void Pedestal_Hide(Pedestal p)
    {
        p.gameObject.SetActive(false);
    }
    /// <summary>
    /// With the state at None and the table cleared, OnUpdate stops after ticking the tokens.
    /// _isSceneFly is kept, so a following Load can reuse the current scene.
    /// </summary>
    public override void Clear()
    {
        _state = State.None;
        _table = null;
        _tokenInstance.Clear(true);
        _tokenDrop.Clear(true);
        _taskMonster.StateClear();
        _gameRunTime.Clear();
        _fly.Clear();
        _firstSceneName = string.Empty;
    }
    /// <summary>
    /// OnUpdate runs stage logic only in Run. Load, Wave and Switch are set while a stage loads,
    /// reports or changes layer.
    /// </summary>
    private enum State
    {
        None = 0,
        Wave,
        Switch,
        Load,
        ReadyBoss,
        Run
    }
    /// <summary>
    /// Scene name picked for the first stage, compared by LoadScene to vary later ground backdrops.
    /// </summary>
    string _firstSceneName = string.Empty;
    /// <summary>
    /// Set when the switch screen starts loading, polled until isDone, and reset to null before
    /// each new load.
    /// </summary>
    ResourceRequest _loadRequest;
}
