/*
 * Holds game-wide constants, values read from config, and the positions of six lanes, plus a few
 * Unity helper routines. The static readonly fields call Config.I() once, in textual order, when
 * Define is first touched. After them the static constructor reads the bullet-area collider bounds
 * and fills _top. It then derives _bottom, _monsterBirthPos and _player from _top. The
 * RunWay-indexed getters read those arrays. ToSceneH maps UI heights to scene heights, and
 * GetPrice, AddBox, AddLight and Pos2DTo3D work on their own.
 */
using SKY;
using UnityEngine;

/// ID统一定义
public class Define
{
    #region Tag

	public const string tagItem = "道具";
	public const string tagEnemy = "敌人";
	public const string tagPlayerMain = "主角";
    public const string tagPlayerShip = "平台";
	public const string tagPlayer = "玩家";
	public const string tagBullet = "子弹";
	public const string tagNeutral = "中立";
	public const string tagFlyItem = "飞行障碍";
	public const string tagFlyShip = "飞船";
	#endregion

	#region Layer

	public const int layerNGUI = 8;
	public const int layerEnemy = 9;//TD拿掉
	public const int layerPlayer = 10;
	public const int layerNeutral = 11;
	public const int layerPedestal = 12;
	public const int layerItem = 13;//TD拿掉
	public const int layerFlyItem = 14;//TD拿掉
	public const int layerFlyShip = 15;//TD拿掉
	public const int layerFightHelp = 17;//TD拿掉

	#endregion

	#region 常数

	/// <summary>
	/// 自身坐标
	/// </summary>
	public const float SELF_POS = -999f;

	/// <summary>
	/// Reference UI resolution: ToSceneH divides by HEIGHT, and screenHeight and screenWidth return
	/// these two values.
	/// </summary>
	private const float HEIGHT = 960f;
	private const float WIDTH = 540f;

	/// <summary>
	/// 最大血量
	/// </summary>
	public const int MAX_HP = 6;

	public const string BULLET_HIT_EFFECT = "1000";//子弹击中后的特效

    /// <summary>
    /// 每次任务移动的时间
    /// </summary>
    public const double TASK_MOVE_TIME = 20;

    /// <summary>
    /// 每次任务移动的距离 (20s内最远螺旋通道上升距离)/(20*5.5)
    /// </summary>
    public const double TASK_DISTANCE_RATE = 0.0625f;

	/// <summary>
	/// 电池等级最大
	/// </summary>
	public const int BATTERY_LEVEL_MAX = 5;

	//z缓冲
	/// <summary>
	/// 玩家
	/// </summary>
	public const float PLAYER_Z = -0.01f;

	/// <summary>
	/// 怪物
	/// </summary>
	public const float MONSTER_Z = -0.01f;

	/// <summary>
	/// 玩家子弹
	/// </summary>
	public const float BULLET_PLAYER_Z = -0.014f;

	/// <summary>
	/// 怪物子弹
	/// </summary>
	public const float BULLET_MONSTER_Z = -0.015f;

	/// <summary>
	/// 特效
	/// </summary>
	public const float EFFECT_Z = -5f;

	/// <summary>
	/// 物品
	/// </summary>
	public const float ITEM_Z = -10f;

	/// <summary>
	/// 飞行层偏移Y
	/// </summary>
	public const float FLY_OFFSET_Y = 1000f;

	/// <summary>
	/// Initializers like this run during type initialization of Define, before the static
	/// constructor body, so a config read here happens on the first access to any Define member.
	/// </summary>
	public static readonly float ANGLE_SPEED = StringTool.ToFloat(Config.I().Read("关卡", "旋转速度"));
	public static readonly float OP_ANGLE_SPEED = 10000f;//转速*10000可以没有推力

	public static readonly double TASK_SPEED = StringTool.ToFloat(Config.I().Read("关卡", "标准速度"));

	/// <summary>
	/// 关卡标准每秒输出
	/// </summary>
	public static readonly Express TASK_ATK_SECOND = AttrValue.Read(Config.I().Read("关卡", "每秒总攻击力"));

	/// <summary>
	/// 关卡显示怪物数量
	/// </summary>
	public static readonly Express TASK_MONSTER_NUM = AttrValue.Read(Config.I().Read("关卡", "怪物数量"));

	public static readonly Express TASK_DIFFICULTY = AttrValue.Read(Config.I().Read("关卡", "难度"));

	public static readonly float FLY_ANGLE_SPEED = StringTool.ToFloat(Config.I().Read("关卡", "飞行旋转角速度", "360"));

	/// <summary>
	/// 护盾被击中特效
	/// </summary>
	public static readonly string SHIELD_HIT_EFFECT = Config.I().Read("关卡", "护盾击中特效");//被护盾击中会调用的特效

	/// <summary>
	/// 护盾被击中的声音
	/// </summary>
	public static readonly string SHIELD_HIT_SOUND = Config.I().Read("关卡", "护盾击中音效");//被护盾击中会调用的音效

	/// <summary>
	/// 使用卡牌的声音
	/// </summary>
	public static readonly string USE_CARD_SOUND = Config.I().Read("关卡", "使用卡牌音效");//使用卡牌的音效

	/// <summary>
	/// 主角受击
	/// </summary>
	public static readonly string PLAYER_HIT_SOUND = Config.I().Read("关卡", "主角受击音效");//主角受击音效

	/// <summary>
	/// 进入关卡后延时开火时间
	/// </summary>
	public static readonly float TASK_ALLOW_FIRE_TIME = StringTool.ToFloat(Config.I().Read("关卡", "延迟开火时间", "3"));

	/// <summary>
	/// 游戏初始时镜头位置
	/// </summary>
	public static readonly Vector3 ENTER_GAME_POS = StringTool.ToVector3(Config.I().Read("初始镜头", "坐标", "0,-6,-50"));
	public static readonly float ENTER_GAME_TIME = StringTool.ToFloat(Config.I().Read("初始镜头", "显示时长", "1"));
	public static readonly float ENTER_GAME_SIZE = StringTool.ToFloat(Config.I().Read("初始镜头", "size", "2"));
	public static readonly float ENTER_GAME_RESTORE_TIME = StringTool.ToFloat(Config.I().Read("初始镜头", "恢复时间", "0.3"));//初始镜头恢复的时间

	public static readonly string[] SOUND_UI_MAIN = Config.I().Read("界面音乐", "主界面").Split(',');
	public static readonly string SOUND_UI_PLAY = Config.I().Read("界面音乐", "游戏开始");
	public static readonly string SOUND_UI_FIGHT = Config.I().Read("界面音乐", "战斗");
	public static readonly string SOUND_UI_FIGHT_WARNING = Config.I().Read("界面音乐", "战斗过半");//当怪物消灭过半时替代正常战斗音乐
	public static readonly string SOUND_POWER_UP = Config.I().Read("界面音乐", "powerup");
	public static readonly string SOUND_LEVEL_UP = Config.I().Read("界面音乐", "levelup");
	public static readonly string SOUND_招唤 = Config.I().Read("关卡", "招唤音效", "8");

	/// <summary>
	/// 随机解锁炮塔数
	/// </summary>
    public static readonly int[] BATTERY_QUALLITY = StringTool.ToArrayInt(Config.I().Read("关卡", "炮塔种类数量", "2,2,1"), ',', false);//炮塔解锁顺序,每章节配给

	public static readonly string[] 奖励炮塔 = Config.I().Read("波结算", "奖励炮塔").Split(',');

	/// <summary>
	/// 第一关场景
	/// </summary>
	public static readonly DropList SCENE_TASK_1 = DropList.Parse(Config.I().Read("关卡", "第一关场景"));//场景配给

	/// <summary>
	/// 场景-普通关卡
	/// </summary>
	public static readonly DropList SCENE_NORMAL = DropList.Parse(Config.I().Read("关卡", "普通场景", "shuffle(stage1,stage2,stage3,stage4)"));//场景配给

	/// <summary>
	/// 场景-飞行关卡
	/// </summary>
	public static readonly string SCENE_FLY = Config.I().Read("关卡", "飞行场景", "stageFly");//场景配给

	public static readonly bool 少量钻石 = StringTool.ToBool(Config.I().Read("关卡", "少量钻石"), false);
	public static readonly bool 手机震动 = StringTool.ToBool(Config.I().Read("关卡", "手机震动"), false);

	/// <summary>
	/// Not readonly. The static constructor reads STATE_TYPE_WAVE from it, which works because this
	/// initializer has already run.
	/// </summary>
	public static EnumSet STATE_TYPE = new EnumSet(Config.I().Read("状态", "类型"));
	public static int STATE_TYPE_WAVE;

	public static float MISSION_SHOW_TIME = StringTool.ToFloat(Config.I().Read("任务", "显示时间", "3"));
	public static string MISSION_PRIZE_SOUND = Config.I().Read("任务", "奖励音效");

	/// <summary>
	/// 炮塔出现动画时间
	/// </summary>
	public static readonly float BATTERY_CREATE_TIME = StringTool.ToFloat(Config.I().Read("炮台", "缩放时间", "0.3"));

	/// <summary>
	/// The config text is parsed as a float and then cast to the HOTween ease enum, so it must hold
	/// the enum's numeric value rather than its name.
	/// </summary>
	public static readonly Holoville.HOTween.EaseType BATTERY_CREATE_TYPE = (Holoville.HOTween.EaseType)StringTool.ToFloat(Config.I().Read("炮台", "缩放曲线", "26"));

	public static readonly string[] BATTERY_CREATE_EFFECT = Config.I().Read("炮台", "缩放特效").Split(',');
	public static readonly string BATTERY_CREATE_SOUND = Config.I().Read("炮台", "缩放音效");

	/// <summary>
	/// NGUI上下距离转换为场景距离的倍率
	/// </summary>
	public static float UiHeightToScreenHeightRate = 0.01f;

	/// <summary>
	/// Private and never reassigned in this class, so monsterDieY always returns ITEM_Z, which is
	/// -10.
	/// </summary>
	private static float _monsterDieHeightY = ITEM_Z;

	/// <summary>
	/// 金币加速彼此向玩家移动的速度
	/// </summary>
	public static readonly float ITEM_ABSORB_SPEED = StringTool.ToFloat(Config.I().Read(tagItem, "吸金速度"));

	/// <summary>
	/// 被持续性武器伤害刷新数值时间
	/// </summary>
	public static readonly float HARM_TIME = StringTool.ToFloat(Config.I().Read("关卡", "持续性伤害武器时间间隔"), 0.3f);//单位:秒

	/// <summary>
	/// Y of the battery lane used by BatteryWayPos. It is mutable, so assigning it changes every
	/// later result.
	/// </summary>
	public static float BATTERY_Y = StringTool.ToFloat(Config.I().Read("关卡", "战道Y", "-7.54"));

	/// <summary>
	/// 每多余1秒，剩余时间转换齿轮系数
	/// </summary>
	public static float INIT_TIME_TO_GEAR_RATE = StringTool.ToFloat(Config.I().Read("关卡", "剩余时间转换齿轮系数", "5"));

	public static int INIT_GEAR = StringTool.ToInt(Config.I().Read("关卡", "启动资金", "30"));

	/// <summary>
	/// Bounds is a struct, so this is a snapshot of the collider box taken once in the static
	/// constructor; moving the collider later does not change bulletHasValid.
	/// </summary>
	private static Bounds _bulletValidArea;

	/// <summary>
	/// 战魂飞行速度
	/// </summary>
	public static readonly float FIGHT_POWER_SPEED = StringTool.ToInt(Config.I().Read("关卡", "战魂飞行速度", "15"));

	#endregion

	#region BossComing

	public static string MAIN_SCENE = "test_3";

	#endregion

	/// <summary>
	/// ③号道口玩家出生点
	/// </summary>
	static Vector3[] _player = new Vector3[6];

	static Vector3[] _top = new Vector3[6];
	static Vector3[] _bottom = new Vector3[6];
	static Vector3[] _monsterBirthPos = new Vector3[6];

	/// <summary>
	/// One shared result object: GetPrice overwrites and returns this same instance on every call,
	/// so an earlier result changes when GetPrice is called again.
	/// </summary>
	static UIPrice _batteryPrice = new UIPrice();
	public static readonly float BATTERY_REAPIR_PRICE_RATE = StringTool.ToFloat(Config.I().Read("炮台", "维修齿轮系数"));
	public static readonly float BATTERY_SELL_PRICE_RATE = StringTool.ToFloat(Config.I().Read("炮台", "出售齿轮系数"));//暂时不用
	/// <summary>
	/// Both price arrays are indexed by TableBattery.quality in GetPrice, and a quality outside
	/// their length throws.
	/// </summary>
	static int[] BATTERY_LV_PRICE = StringTool.ToArrayInt(Config.I().Read("炮台", "升级每级钻石"));
	static int[] BATTERY_UNLOCK_PRICE = StringTool.ToArrayInt(Config.I().Read("炮台", "解锁钻石"));

	static Define()
	{
        // GameObject.Find returns null when no object has this name. The chained GetComponent then
        // throws, which makes the whole type initialization of Define fail.
        _bulletValidArea = GameObject.Find("游戏碰撞").GetComponent<BoxCollider>().bounds;

        STATE_TYPE_WAVE = STATE_TYPE.Read("每波");

        {
            // A lane width of 4.13 puts the lane centres at x = ±2.065, ±6.195 and ±10.325,
            // mirrored around 0.
            float width = 4.13f;
            float space = 1f;
            // maxY is 10.5 and space is 1, so the _top points sit at y = 11.5 and the _bottom
            // points at y = -11.5.
            float top = Define.maxY;
            float halfWidth = width / 2f;

            {
                _top[0] = new Vector3(-width * 2f - halfWidth, top + space, 0);
                _top[1] = new Vector3(-width - halfWidth, top + space, 0);
                _top[2] = new Vector3(-width * 0 - halfWidth, top + space, 0);
                _top[3] = new Vector3(width * 0 + halfWidth, top + space, 0);
                _top[4] = new Vector3(width + halfWidth, top + space, 0);
                _top[5] = new Vector3(width * 2 + halfWidth, top + space, 0);

                // Vector3 is a struct, so the copy is by value and setting _bottom[i].y leaves
                // _top untouched; the same holds for the two copies below.
                System.Array.Copy(_top, _bottom, _bottom.Length);

                for (int i = 0; i < _top.Length; i++)
                {
                    _bottom[i].y = -top - space;
                }
            }
        }
        {
            // The third argument is screenHeight, 960, and ToSceneH(960) gives a spawn y of 15.
            float top = StringTool.ToFloat(Config.I().Read("monster", "birth", screenHeight.ToString()));
            float topSceneY = ToSceneH(top);

            // Monster spawn points keep the lane x values of _top; only their y is replaced.
            System.Array.Copy(_top, _monsterBirthPos, _monsterBirthPos.Length);

            for (int i = 0; i < _monsterBirthPos.Length; i++)
            {
                _monsterBirthPos[i].y = topSceneY;
            }
        }

        {
            // With 50, ToSceneH gives (50 / 960) * 20 - 5, about -3.958, as the y of the player
            // lanes.
            float bottom = ToSceneH(StringTool.ToFloat(Config.I().Read("player", "bottom", "50")));

            System.Array.Copy(_top, _player, _player.Length);

            for (int i = 0; i < _player.Length; i++)
            {
                _player[i].y = bottom;
                _player[i].z = -0.2f;
            }
        }
	}

	static public bool isScreenOut(Vector3 pos)
	{
		// A point counts as off screen when y is outside -10..10 (ITEM_Z is -10) or x is outside
		// -8..8.
		return pos.y < ITEM_Z || pos.y > 10f || pos.x < -8f || pos.x > 8f;
	}

	static public bool isMonsterOut(Vector3 pos)
	{
		// A larger box for monsters: y outside -10..20 or x outside -10..10 counts as out, with
		// ITEM_Z as the lower value on both axes.
		return pos.y < ITEM_Z || pos.y > 20f || pos.x < ITEM_Z || pos.x > 10f;
	}

	public static float monsterSizeScale
	{
		get
		{
            return 2.1f;
		}
	}

	/// <summary>
	/// Picks a random point on one edge of the screen. The 0.6 factor narrows the spread, so side
	/// points get y within ±5.628 and top or bottom points get x within ±3. Any other enum value
	/// returns Vector3.zero.
	/// </summary>
	public static Vector3 getScreenFrameRandPos(ScreenFrame p)
	{
		switch (p)
		{
			case ScreenFrame.Left:
				return new Vector3(-5f, Maths.Rand(-9.38f, 9.38f) * 0.6f);

			case ScreenFrame.Right:
				return new Vector3(5f, Maths.Rand(-9.38f, 9.38f) * 0.6f);

			case ScreenFrame.Top:
				return new Vector3(Maths.Rand(-5f, 5f) * 0.6f, 9.38f);

			case ScreenFrame.Bottom:
				return new Vector3(Maths.Rand(-5f, 5f) * 0.6f, -7.38f);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// 屏幕分辨率高
	/// </summary>
	public static float screenHeight
	{
		get
		{
			return HEIGHT;
		}
	}

	/// <summary>
	/// 屏幕分辨率宽
	/// </summary>
	public static float screenWidth
	{
		get
		{
			return WIDTH;
		}
	}

	/// <summary>
	/// 怪物尸体消失的Y
	/// </summary>
	public static float monsterDieY
	{
		get
		{
			return _monsterDieHeightY;
		}
	}

	/// <summary>
	/// 最大宽度
	/// </summary>
	public static float maxX
	{
		get
		{
			return 5.5f;
		}
	}

	public static float maxY
	{
		get
		{
			return 10.5f;
		}
	}

	/// <summary>
	/// 场景坐标系高
	/// </summary>
	public static float sceneHeight
	{
		get
		{
			return 20.1f;
		}
	}

	/// <summary>
	/// 子弹最大子弹距离
	/// </summary>
	public static float bulletMaxDistance
	{
		get
		{
			return 16f;
		}
	}

	/// <summary>
	/// 炮道场景位置
	/// </summary>
	public static Vector3 BatteryWayPos(int col)
	{
		// col indexes Pedestal.BATTERY_X directly, so it must lie within that array. The
		// 2-argument constructor sets z to 0.
		return new Vector3(Pedestal.BATTERY_X[col], BATTERY_Y);
	}

	/// <summary>
	/// NGUI界面高度转换为场景高度
	/// </summary>
	/// <param name="y">NGUI界面高度</param>
	public static float ToSceneH(float y)
	{
		// Maps 0..960 linearly onto -5..15: for example 480 gives 5 and 0 gives -5.
		return (y / HEIGHT) * 10f * 2 - 5f;
	}

	public static bool bulletHasValid(Vector3 pos)
	{
		return _bulletValidArea.Contains(pos);
	}

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Load()
    {

    }

	/// <summary>
	/// 给GameObject加一个地面光效,用新资源地面光
	/// </summary>
	public static GameObject AddLight(Color color, Transform trans, float scale)
	{
		// A fully transparent colour creates nothing and returns null, so callers must handle a
		// null result.
		if (color.a > 0)
		{
			GameObject a = Object.Instantiate(Resources.Load("effect/terrainLight_p")) as GameObject;
			a.transform.parent = trans;
			a.transform.localScale = Vector3.one * scale;
			a.transform.localPosition = new Vector3(0f, 0f, 1f);
			a.transform.localRotation = Quaternion.identity;

			// Reading Renderer.material gives this object its own material instance, so the tint
			// leaves the shared asset unchanged.
			a.GetComponent<Renderer>().material.SetColor("_TintColor", color);
			return a;
		}
		return null;
	}

	/// <summary>
	/// 添加碰撞器
	/// </summary>
	public static void AddBox(GameObject obj, bool hasRigidbody = true, bool is2D = true)
	{
		Collider c = obj.GetComponent<Collider>();
		// A collider of any type that is already present is kept as it is; only an object with no
		// collider gets a trigger BoxCollider.
		if (!c)
		{
			BoxCollider bc = obj.AddComponent<BoxCollider>();
			bc.isTrigger = true;
			if (is2D)
			{
				Vector3 vs = bc.size;
				// In 2D mode the new box gets a z depth of 1, whatever depth was taken from the
				// object's bounds.
				vs.z = 1;
				bc.size = vs;
			}
		}

		if (hasRigidbody)
		{
			// A kinematic rigidbody without gravity lets trigger events fire while physics does
			// not move the object.
			Rigidbody rigid = obj.AddComponent<Rigidbody>();
			rigid.isKinematic = true;
			rigid.useGravity = false;
		}
	}

	/// <summary>
	/// 获取RunWay的X坐标
	/// </summary>
	public static float PosX(RunWay i)
	{
		// The player lanes share _top's x values, so this equals posTop(i).x. The RunWay value
		// must cast to 0..5.
		return _player[(int)i].x;
	}

	public static Vector3 posTop(RunWay i)
	{
		return _top[(int)i];
	}

	/// <summary>
	/// All top points share one y, so index 0 stands for every lane (11.5); posBottomY does the
	/// same with -11.5.
	/// </summary>
	public static float posTopY()
	{
		return _top[0].y;
	}

	public static float posBottomY()
	{
		return _bottom[0].y;
	}

	public static Vector3 posBottom(RunWay i)
	{
		return _bottom[(int)i];
	}

	public static Vector3 posMonsterBirth(RunWay i)
	{
		return _monsterBirthPos[(int)i];
	}

	public static Vector3 posMonsterBirth(RunWay i, float z)
	{
		// posMonsterBirth returns a copy of the stored struct, so setting z here leaves
		// _monsterBirthPos unchanged.
		Vector3 vRet = posMonsterBirth(i);
		vRet.z = z;
		return vRet;
	}

	public static void AniShow(NGuiForm form, Vector3 buttonPos, System.Action actOver = null)
	{
		// Starts at zero scale at the button position and tweens over 0.2 s to full scale at the
		// world origin. actOver may be null.
		form.form.localScale = Vector3.zero;
		form.form.position = buttonPos;
		Holoville.HOTween.HOTween.To(form.form, 0.2f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Prop("position", Vector3.zero)
			.OnComplete(() =>
				{
					if (actOver != null)
					{
						actOver();
					}
				}));
	}

	public static void AniHide(NGuiForm form, Vector3 buttonPos, System.Action actOver)
	{
		// Calls actOver at once, without any tween.
		actOver();
	}

	public static UIPrice GetPrice(TableBattery table, UISave.Battery save)
	{
		_batteryPrice.kind = UIPrice.Kind.RMB;

		// A null save is priced the same as a locked battery: the unlock cost for its quality.
		if (save == null || save.isLock())
		{
			_batteryPrice.price = BATTERY_UNLOCK_PRICE[table.quality];
		}
		else
		{
			// Upgrade cost covers the levels still left: for example, level 3 with a per-level
			// price of 20 gives (5 - 3) * 20 = 40.
			_batteryPrice.price = (BATTERY_LEVEL_MAX - save.level) * BATTERY_LV_PRICE[table.quality];
		}

		return _batteryPrice;
	}

	public static Vector3 Pos2DTo3D(Vector3 pos2d, Camera camera3d = null, Camera camera2d = null)
	{
		if (camera3d == null)
		{
			camera3d = Camera.main;
		}

		if (camera2d == null)
		{
			camera2d = UICamera.mainCamera;
		}

		// The UI-space point goes to screen pixels through the 2D camera, then back into world
		// space through the 3D camera at distance 1, and z is flattened to 0.
		Vector3 v = camera2d.WorldToScreenPoint(pos2d);
		v.z = 1f;
		v = camera3d.ScreenToWorldPoint(v);
		v.z = 0;
		return v;
	}
}
