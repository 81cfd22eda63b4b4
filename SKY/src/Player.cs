/*
 * Controls the player hero, a singleton registered in Awake. hp, gear and star are EncryptInt
 * values whose setters raise change events, while money and rmb live in UISave. NewPlayer resets
 * counters, scene, UI and stats over several frames, then loads the task. ChangeSkill rebuilds
 * attributes from the weapon and learned skills. Update aims at the mouse while the button is held
 * off the UI, and otherwise at a target it finds itself. OnHit, Relive and SetDied handle damage,
 * revival and the death screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SKY;
using UnityStandardAssets.ImageEffects;

public class Player : MonsterObj
{
    public static int reliveNum;
    public delegate void PlayerChangeEventHandler();
    /// <summary>
    /// Set in Awake; I() returns null before any Player has woken, and a later instance replaces
    /// it.
    /// </summary>
    private static Player _player;
    private TableHero _table;
    private WeaponAttrModel _weaponAttr = new WeaponAttrModel();
    private bool _isFight;
    private EncryptInt _gear = 0;
    private EncryptInt _star = 0;
    private EncryptInt _hp;
    public event PlayerChangeEventHandler starChangeEventHandle;
    public event PlayerChangeEventHandler gearChangeEventHandle;
    public event PlayerChangeEventHandler hpChangeEventHandle;
    public PlayerChangeEventHandler moneyChangeEventHandle;
    public PlayerChangeEventHandler rmbChangeEventHandle;
    private Vector3 _initAngle;
    //固定位置(因为自身动态合批,所以不能用transform.position)
    private static Vector3 _playerPos;
    protected Animation _anim;
    public GameObject body;
    public static DateTime NewPlayerDateTime;
    private string _model;
    public static float NewPlayerTime = 0f;
    public static int NewPlayerCount = 0;
    private static Vector3 OFFSET_ANGLE = new Vector3(0, 0, 3);
    public Player()
    {
        _attr = new AttrData(26u);
        _attrState = new AttrData(26u);
    }
    public static Player I()
    {
        return _player;
    }
    public override void Awake()
    {
        base.Awake();
        _trans = transform;
        _player = this;
        // Captured once here and not updated elsewhere in this class, so playerPos reports the
        // Awake position.
        _playerPos = trans.position;
        _isEnemy = false;
        angleObj = AngleObj.model;
        _initAngle = trans.eulerAngles;
    }
    //----------------------
    //武器
    public override WeaponBase weapon { get { return _weaponAttr; } }
    //-------------------------
    //固定坐标
    public static Vector3 playerPos { get { return _playerPos; } }
    //--------------------
    //台阶等级(外部不要写它,写star即可)
    public int gear
    {
        get { return _gear; }
        set
        {
            _gear = value;
            if (gearChangeEventHandle != null)
                gearChangeEventHandle();
        }
    }

    //台阶位置(外部不要写它,写star即可)
    public int star
    {
        get { return _star; }
        set
        {
            _star = value;
            if (starChangeEventHandle != null)
                starChangeEventHandle();
        }
    }
    //当前血量
    public int hp
    {
        get { return _hp; }
        set
        {
            _hp = value;
            if (hpChangeEventHandle != null)
                hpChangeEventHandle();
        }
    }

    //--------------------
    //金币
    public int money
    {
        get { return UISave.I().player.money; }
        set
        {
            // The saved record changes and UISave.OnChange runs before listeners fire, so
            // listeners read the stored value.
            UISave.I().player.money = value;
            UISave.I().OnChange();
            if (moneyChangeEventHandle != null)
                moneyChangeEventHandle();
        }
    }
    //钻石
    public int rmb
    {
        get { return UISave.I().player.rmb; }
        set
        {
            UISave.I().player.rmb = value;
            UISave.I().OnChange();
            if (rmbChangeEventHandle != null)
                rmbChangeEventHandle();
        }
    }
    //---------------------
    public bool isFight { get { return _isFight; } }
    //---------------------
    //被打
    override public bool OnHit(MonsterObj obj, float power, MonsterObj hit = null)
    {
        // A dead player or zero power reports false. A hit absorbed by 友军无敌 or a positive SHIELD
        // still returns true but leaves hp untouched.
        if (_isDied || power == 0) return false;
        if (power > 0) //增加伤害就受到伤害
        {
            if (Monster.友军无敌)
                return true;
            if (_attr[Attr.SHIELD] > 0)
                return true;
            // Each hit costs exactly one HP whatever the power, and negative power heals exactly
            // one, up to HP_MAX.
            hp--;
            UIFightWave.I().starIsHarm = true;
        }
        else //减少伤害恢复玩家血量
        {
            // Healing example: hp 3 with HP_MAX 5 becomes 4; at 5 it stays 5.
            hp = Math.Min(hp + 1, (int)_attr[Attr.HP_MAX]);
        }
        // The HP attribute is kept equal to hp after each change, so attribute-based code sees the
        // same value.
        _attr.set(Attr.HP, hp);
        if (hp <= 0)
        {
            // Reaching 0 goes through SetDied, which greys the camera and opens the relive screen;
            // surviving hits only flash.
            SetDied(true);
        }
        else
        {
            UIFight.I().ShowHitFlash();
        }
        return true;
    }
    //-------------------------
    //复活
    public void Relive()
    {
        // Restores hp to the hero table value and recalculates state attributes before writing hp
        // back into the attributes.
        hp = _table.hp;
        StateCalcAttr();
        _attr.set(Attr.HP, hp, Attr.HP_MAX);
        SetDied(false);

        string state_id = "复活无敌";
        // Every existing battery is refilled and given the same state as the player.
        Pedestal.ForEachPedstal((Pedestal p) =>
        {
            if (p.style == Pedestal.Style.Battery && p.battery != null)
            {
                p.battery.FullHp();
                p.battery.StateAdd(state_id, new AttrParam(this, null, 0)); // 设置无敌
            }
        });
        // If the save holds this battery type, each empty battery pedestal also receives a new
        // battery carrying that state.
        UISave.Battery save = UISave.I().player.FindBattery("骨头战士1", -1);
        if (save != null)
        {
            TableBattery info = save.GetTable();
            Pedestal.ForEachPedstal((Pedestal p) =>
            {
                if (p.style == Pedestal.Style.Battery && p.battery == null)
                {
                    Battery battery = TableBattery.Create(info.id, p);
                    if (battery != null)
                    {
                        battery.StateAdd(state_id, new AttrParam(this, null, 0));// 设置无敌
                    }
                }
            });
        }
        StateAdd(state_id, new AttrParam(this, null, 0));//设置无敌
        // Counts revivals in this game; _NewPlayer resets it to 0.
        reliveNum++;
    }
    //----------------------
    public void SetShow(bool v)
    {
        gameObject.SetActive(v);
    }
    //------------------------
    public override Transform GetFirePos()
    {
        return _weaponAttr.GetFirePos();
    }
    public override void PlayPose(string poseName, bool isLoop, float time = -1)
    {
        AnimationState state = _anim[poseName];
        state.wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
        // A time of 0 or less plays at normal speed; otherwise speed is scaled so that one pass
        // lasts time seconds, e.g. a 2 s clip with time 0.5 gives speed 4.
        if (time <= 0)
            state.speed = 1;
        else
            state.speed = state.length / time;
        _anim.CrossFade(poseName, 0.05f, PlayMode.StopSameLayer);
    }
    /// <summary>
    /// An empty override, so the base class's OnDestroy logic does not run for the player.
    /// </summary>
    protected override void OnDestroy()
    {
    }

    //死亡
    private void SetDied(bool value)
    {
        // Repeated values are ignored, so the grayscale toggle and the relive screen happen only
        // on a real change.
        if (_isDied == value)
            return;
        _isDied = value;
        Scene.fightCamera.GetComponent<Grayscale>().enabled = _isDied;
        //弹出复活界面
        if (_isDied)
            UIRelive.I().Show();
    }

    public bool isWork
    {
        get
        {
            if (!_isFight)
                return false;
            if (_isDied)
                return false;
            if (App.isPause)
                return false;
            return true;
        }
    }

    //-----------------------
    //新游戏
    private IEnumerator _NewPlayer(uint taskId, Action act)
    {
        // Increments the persisted play count and writes it back before anything else is reset.
        NewPlayerCount = StringTool.ToInt(UserSave.I().Read("game", "playCount"), 0);
        NewPlayerCount++;
        UserSave.I().Write("game", "playCount", NewPlayerCount.ToString());
        NewPlayerDateTime = DateTime.Now;
        Battery.createCount = 0;
        Battery.dieCount = 0;
        Battery.repairCount = 0;
        Battery.sellCount = 0;
        reliveNum = 0;
        GameTask.允许掉落钻石 = true;
        Holoville.HOTween.HOTween.Kill();
        UIWaiting.I().Show();
        // Each yield spreads the reset over frames while the waiting screen shows; it is hidden at
        // the end of the coroutine.
        yield return 1;

        Maths.RandomNowTickSeed();//以当前时间设置随机种子
        Define.SCENE_NORMAL.Reset(null);
        NewPlayerTime = Time.time;
        GameTask.tokenInstance.Clear(true);
        Scene.sceneRoot.transform.position = Vector3.zero;
        Scene.itemRoot.transform.position = Vector3.zero;
        Vector3 position = Scene.fightCamera.transform.position;
        position.y = 0f;
        Scene.fightCamera.transform.position = position;
        // Clearing _model forces ChangeModel to load again even if the same model is picked, since
        // body's children are deleted next.
        _model = string.Empty;
        UnityTool.DelChilds(body, true);
        _weaponAttr.Clear();
        StateClear();
        TableBattery.NewPlayer();
        TableCard.NewPlayer();
        UIFight.I().NewPlayer();
        yield return 1;

        Monster.BOSS死亡中 = false;
        _isFight = true;
        UIFightAward.I().NewPlayer();
        UIRelive.StartGame();
        UIMain.I().Hide();
        UIMission.I().NewPlayer();
        star = 0;
        UISkill.I().NewPlayer();
        Monster.NewPlayer();
        yield return 1;

        Time.timeScale = 1f;
        // The hero table must be set before hp is filled from it below; Update does nothing while
        // _table is null.
        _table = TableRecordTemplate<TableHero, string>.Get(UISave.I().player.GetSelectHero().name);
        SetDied(false);
        UISave.I().OnNewPlayer(_table);
        UIFight.I().Show();
        yield return new WaitForSeconds(0.5f);

        Scene.I().Load(taskId, null);
        yield return 1;

        App.I().卡牌背景变暗.SetActive(false);
        SetShow(true);
        Scene.防御圈.gameObject.SetActive(true);
        GameTask.isPause = false;
        UIFight.I().batteryHpRoot.SetActive(true);
        Pedestal.ForEachPedstal((Pedestal p) => { p.gameObject.SetActive(true); });
        _runTime = GameTask.runTime;
        // Stats are set only after the scene load, once _runTime comes from GameTask.
        hp = _table.hp;
        gear = Define.INIT_GEAR;
        star = 0;
        // Both handlers are called without a null check, so they must be assigned before a new
        // game starts.
        moneyChangeEventHandle();
        rmbChangeEventHandle();
        gameObject.SetActive(true);
        yield return 1;

        if (act != null)
            act();

        System.GC.Collect();
        UIFightWave.I().NewPlayer();
        yield return new WaitForSeconds(0.5f);

        // The camera starts at the entry position and size, then after ENTER_GAME_TIME returns to
        // its normal view over ENTER_GAME_RESTORE_TIME.
        Scene.fightCamera.transform.position = Define.ENTER_GAME_POS;
        Scene.fightCamera.orthographicSize = Define.ENTER_GAME_SIZE;
        DelayAction.Exec(Define.ENTER_GAME_TIME, () =>
        {
            Scene.I().RestoreCamera(Define.ENTER_GAME_RESTORE_TIME);
        }, null, null);
        yield return 1;

        UIWaiting.I().Hide();
        MotionBlur motionBlur = Scene.fightCamera.gameObject.GetComponent<MotionBlur>();
        motionBlur.enabled = false;
        BlurEffect blurEffect = Scene.fightCamera.gameObject.GetComponent<BlurEffect>();
        blurEffect.enabled = false;
        yield return 1;
    }
    public void NewPlayer(uint taskId = 1, Action act = null)
    {
        // Started through RPGApp; the coroutine itself activates this GameObject part-way through.
        SKY.RPGApp.StartCoroutine(_NewPlayer(taskId, act));
    }
    private void ChangeModel(string model)
    {
        // The same model string skips the reload, so the current animation and weapon setup stay
        // as they are.
        if (_model == model)
            return;
        _model = model;
        UnityTool.DelChilds(body, true);
        // The prefab is scaled by the hero table's scale, so _table must already be set.
        GameObject obj = UnityTool.LoadPrefab(model, body.transform, Vector3.zero, Vector3.one * _table.scale);
        _anim = obj.GetComponent<Animation>();
        _weaponAttr.Reload();
    }
    //切换枪械
    private IEnumerator _ChangeSkill(Pair<TableWeapon, int> weapon, List<SkillData> skillLevel)
    {
        ChangeModel(weapon.first.playerModel);
        yield return 1;

        // Attributes are rebuilt from the hero base (HP_MAX, speed), then the weapon, then each
        // skill with level above 0 at that level. The result is copied to _attrState and states
        // are applied. Current hp is written back last, so a weapon change keeps the remaining
        // health.
        _attr.Reset();
        _attr.set(Attr.HP_MAX, _table.hpMax);
        _attr.set(Attr.MOVE_SPEED, _table.speed);
        _weaponAttr.Load(weapon.first, this, _attr, weapon.second, skillLevel);

        AttrParam param = new AttrParam(this, null, 0);
        _weaponAttr.CalcAttr(_attr, param);

        TableSkill sk;
        for (int i = 0; i < TableRecordTemplateBase<TableSkill, string>.childCount; i++)
        {
            sk = TableRecordTemplateBase<TableSkill, string>.GetChild(i);
            if (sk.skillData != null && sk.skillData.level > 0)
            {
                param.level = sk.skillData.level;
                sk.attr.CalcAttr(_attr, param);
            }
        }
        _attrState.Copy(_attr);
        StateCalcAttr();

        _attr.set(Attr.HP, hp, Attr.HP_MAX);
    }
    public void ChangeSkill(Pair<TableWeapon, int> weapon, List<SkillData> skillLevel)
    {
        RPGApp.StartCoroutine(_ChangeSkill(weapon, skillLevel));
    }
    //------------------------
    public void MouseClick()
    {
        // Clicks are passed to each active state, but not while dead.
        if (_states == null || _isDied)
            return;
        int i, n = _states.Count;
        for (i = 0; i < n; i++)
        {
            _states[i].MouseClick();
        }
    }
    //---------------------
    //回主界面
    public void ShowMain()
    {
        // An inactive GameObject cannot start coroutines, so RPGApp runs the sequence when the
        // player is hidden.
        if (gameObject.activeSelf)
            StartCoroutine(_ShowMain());
        else
            RPGApp.StartCoroutine(_ShowMain());
    }
    private IEnumerator _ShowMain()
    {
        UIWaiting.I().Show();
        yield return 1;

        //先清除本局的所有内容
        App.isPause = false;
        _isFight = false;
        Scene.I().Clear();
        yield return 1;

        UIFight.I().Hide();
        GuiFormBase.HideAll(null);
        UIMain.I().Show(true);
        yield return 1;
        UIWaiting.I().Hide();
    }


    //动作
    protected override void Update()
    {
        // Outside a fight, while dead, or before a hero table is loaded, even base.Update is
        // skipped.
        if (!_isFight || _isDied || _table == null) return;
        base.Update();

        //射击   
        if (!UICamera.isOverUI && Input.GetMouseButton(0))
        {
            Ray ray = Scene.fightCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            //12点击自身可以向上走,10玩家碰撞盒
            if (!Physics.Raycast(ray, out hit, 100000, Maths.MaskMerge(Define.layerPedestal, Define.layerPlayer)))
            {
                // Manual aim applies only when the click ray hits neither a pedestal nor the
                // player; z is flattened so the aim stays in the XY plane.
                Vector3 iPos = Scene.fightCamera.ScreenToWorldPoint(Input.mousePosition);
                iPos.z = 0;
                Vector3 angle = Maths.SpriteEulerAngles(_trans.position, iPos, -90) + OFFSET_ANGLE;
                // Turning is limited to OP_ANGLE_SPEED * deltaTime * rotationRate degrees per
                // frame. The result is applied only while within 90 degrees of 0, which keeps the
                // hero in its upward half.
                angle.z = Mathf.MoveTowardsAngle(_trans.eulerAngles.z, angle.z, Define.OP_ANGLE_SPEED * Time.deltaTime * _weaponAttr.rotationRate);
                if (System.Math.Abs(Maths.AngleDistance(Maths.FixAngle((int)angle.z), 0)) < 90)
                    _trans.eulerAngles = angle + new Vector3(_table.angle, 0, 0);
            }
        }
        else
        {
            // Auto aim searches for the nearest target every 0.5 s. While the task is paused the
            // timer is not advanced, so each frame resets the pose to the initial angle and Idle.
            if (Time.time >= _autoFireTime)
            {
                if (GameTask.isPause)
                {
                    _trans.eulerAngles = _initAngle;
                    PlayPose("Idle", true, -1);
                }
                else
                {
                    _autoFireTime = Time.time + 0.5f;
                    _autoFireTarget = Scene.I().FindNearest(_trans.position, -1000, null);
                }
            }
            if (_autoFireTarget)
            {
                // A target at or below the player's height is dropped; a new one is only sought at
                // the next search.
                if (_autoFireTarget.trans.position.y <= _trans.position.y)
                    _autoFireTarget = null;
                else
                {
                    Vector3 angle = Maths.SpriteEulerAngles(_trans.position, _autoFireTarget.trans.position, -90) + OFFSET_ANGLE;
                    angle.z = Mathf.MoveTowardsAngle(_trans.eulerAngles.z, angle.z, Define.ANGLE_SPEED * Time.deltaTime * _weaponAttr.rotationRate);
                    if (System.Math.Abs(Maths.AngleDistance(Maths.FixAngle((int)angle.z), 0)) < 90)
                        _trans.eulerAngles = angle + new Vector3(_table.angle, 0, 0);
                }
            }
        }
        // The weapon updates every active frame, whichever aiming branch ran.
        _weaponAttr.OnUpdate();
    }

    /// <summary>
    /// Current auto-aim target and the time of the next search, used only by Update.
    /// </summary>
    private Monster _autoFireTarget;
    private float _autoFireTime;
}
