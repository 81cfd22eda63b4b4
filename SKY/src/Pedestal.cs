/*
 * Slots that hold a turret (Battery) or an airplane. Each slot registers in a static per-style
 * list during Awake, and static helpers pick attack targets and lanes from those lists. A static
 * constructor hooks _Update into RPGApp.UpdateEvent. On each left click it raycasts the pedestal
 * layer: a battery's own click handling runs first, otherwise the pedestal opens the battery UI;
 * the player layer is checked after that. OnCreate, OnBatteryDie, Sell and Clear change which
 * battery is held, and each refreshes the base visuals through _Refresh. OnCreate and OnBatteryDie
 * also ask batteries sharing a root table to recompute their attributes.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Slot that holds a turret (battery) or an airplane.
/// </summary>
public class Pedestal : MonoBehaviour
{
	/// <summary>
	/// None leaves the base model alone. Check lets _Refresh choose the base, and Always places
	/// batteryBase0 in Start.
	/// </summary>
	public enum BetteryBase
	{
		None = 0,
		Check = 1,
		Always = 2,
	}

	public enum Style
	{
		Battery = 0,
		AirPlane = 1,
		Max = 2,
	}

	/// <summary>
	/// In Check mode, an empty pedestal shows batteryBase1 only when condition is null or already
	/// holds a battery.
	/// </summary>
	public Pedestal condition;
	public Style style;
	/// <summary>
	/// When up holds a battery, GetThisUpPos returns up's position instead, and FindBatteryWay aims
	/// at up's battery.
	/// </summary>
	public Pedestal up;
	public BetteryBase batteryBase;
	GameObject _levelUp;
	Vector3 _initPos;
	/// <summary>
	/// Indexed by (int)Style and built before any Awake runs.
	/// </summary>
	static List<Pedestal>[] _pedestal = InitList();
	/// <summary>
	/// Last picked index, -1 before any pick. It is shared by RandWay, where it is a lane index,
	/// and FindBatteryWay, where it indexes the filled list.
	/// </summary>
	static int _lastRandBatteryWay = -1;
	/// <summary>
	/// Six lanes, filled in Awake by battery pedestals whose index is not -1; BATTERY_X holds each
	/// lane's x in the same order.
	/// </summary>
	static Pedestal[] _wayPedstal = new Pedestal[6];
	static List<int> _randWayShuffle = new List<int>();
	Battery _battery;
	public static float[] BATTERY_X = new float[6];
	GameObject _batteryBase;
	static RaycastHit[] _update_hit = new RaycastHit[4];
	public static bool helpMakeBatter = false;
	public bool helpMakeBatterAlone;
	public static bool isBatteryCreateReady;
	public int index = -1;

	static Pedestal()
	{
		SKY.RPGApp.UpdateEvent += _Update;
	}

	public static Pedestal GetPedestal(Style style, uint index)
	{
		var list = _pedestal[(int)style];
		if (index >= list.Count)
			return null;
		return list[(int)index];
	}

	public static List<Pedestal> GetPedestal(Style style)
	{
		return _pedestal[(int)style];
	}

	/// <summary>
	/// The player is always a candidate alongside every filled battery, and one is picked at
	/// random.
	/// </summary>
	public static MonsterObj Find()
	{
		var targets = new List<MonsterObj>();
		targets.Add(Player.I());
		var pedestals = GetPedestal(Style.Battery);
		for (int i = 0; i < pedestals.Count; i++) {
			if (!pedestals[i].isEmpty) {
				targets.Add(pedestals[i]._battery);
			}
		}
		if (targets.Count == 0)
			return null;
		return targets[SKY.Maths.Rand(0, targets.Count)];
	}

	public static Vector3 FindBatteryWay(int lastSpace = 1)
	{
		return FindBatteryWay(lastSpace, ref _lastRandBatteryWay);
	}

	public static Vector3 RandWay(int lastSpace = 1)
	{
		return RandWay(lastSpace, ref _lastRandBatteryWay);
	}

	public static Vector3 RandWay(int lastSpace, ref int randBatteryWay)
	{
		// Limited to 0..3 before sampling.
		lastSpace = Mathf.Clamp(lastSpace, 0, 3);
		int way;
		do {
			way = SKY.Maths.Rand(0, _wayPedstal.Length);
		} while (SKY.Maths.ModDistance(_wayPedstal.Length, way, randBatteryWay) < lastSpace);
		randBatteryWay = way;
		return _wayPedstal[randBatteryWay].GetThisUpPos();
	}

	/// <summary>
	/// When empty, the queue is refilled with all even lanes then all odd lanes, or the reverse.
	/// Lanes are popped from the end, so the batch 0,2,4,1,3,5 comes out as 5,3,1,4,2,0. Returns
	/// the lane's own position and ignores up.
	/// </summary>
	public static Vector3 RandWayShuffle()
	{
		if (_randWayShuffle.Count == 0) {
			if (SKY.Maths.Rand(0, 2) == 0) {
				_randWayShuffle.Add(0);
				_randWayShuffle.Add(2);
				_randWayShuffle.Add(4);
				_randWayShuffle.Add(1);
				_randWayShuffle.Add(3);
				_randWayShuffle.Add(5);
			} else {
				_randWayShuffle.Add(1);
				_randWayShuffle.Add(3);
				_randWayShuffle.Add(5);
				_randWayShuffle.Add(0);
				_randWayShuffle.Add(2);
				_randWayShuffle.Add(4);
			}
		}
		int last = _randWayShuffle.Count - 1;
		int way = _randWayShuffle[last];
		_randWayShuffle.RemoveAt(last);
		return _wayPedstal[way]._initPos;
	}

	public Vector3 GetThisUpPos()
	{
		if (up != null && !up.isEmpty) {
			return up._initPos;
		}
		return _initPos;
	}

	public static Vector3 FindBatteryWay(int lastSpace, ref int randBatteryWay)
	{
		var filled = new List<Pedestal>();
		var pedestals = GetPedestal(Style.Battery);
		for (int i = 0; i < pedestals.Count; i++) {
			if (!pedestals[i].isEmpty) {
				filled.Add(pedestals[i]);
			}
		}

		// With no filled battery it falls back to a random lane, and with one it targets that
		// battery. With more, it draws a filled index different from the last one and prefers the
		// battery in up when up holds one.
		switch (filled.Count) {
		case 0:
			return RandWay(lastSpace, ref randBatteryWay);
		case 1:
			return filled[0]._battery.trans.position;
		default:
			int way;
			do {
				way = SKY.Maths.Rand(0, filled.Count);
			} while (way == randBatteryWay);

			if (filled[way].up != null && !filled[way].up.isEmpty) {
				randBatteryWay = way;
				return filled[randBatteryWay].up._battery.trans.position;
			}
			randBatteryWay = way;
			return filled[randBatteryWay]._battery.trans.position;
		}
	}

	/// <summary>
	/// When isRandom is set, picks at random among the pedestals whose emptiness matches; otherwise
	/// returns the first match in registration order.
	/// </summary>
	public static Pedestal FindPedestal(Style style, bool isEmpty, bool isRandom)
	{
		var pedestals = GetPedestal(style);
		if (isRandom) {
			var matches = new List<Pedestal>();
			for (int i = 0; i < pedestals.Count; i++) {
				if (pedestals[i].isEmpty == isEmpty) {
					matches.Add(pedestals[i]);
				}
			}
			if (matches.Count == 0)
				return null;
			return matches[SKY.Maths.Rand(0, matches.Count)];
		}

		for (int i = 0; i < pedestals.Count; i++) {
			if (pedestals[i].isEmpty == isEmpty) {
				return pedestals[i];
			}
		}
		return null;
	}

	static List<Pedestal>[] InitList()
	{
		var lists = new List<Pedestal>[(int)Style.Max];
		for (int i = 0; i < (int)Style.Max; i++) {
			lists[i] = new List<Pedestal>();
		}
		return lists;
	}

	/// <summary>
	/// Each style clears its batteries and refreshes itself, then everything is refreshed again.
	/// </summary>
	public static void Clear()
	{
		for (int i = 0; i < (int)Style.Max; i++) {
			Clear((Style)i);
		}
		Refresh();
	}

	public static void Clear(Style style)
	{
		var pedestals = GetPedestal(style);
		for (int i = 0; i < pedestals.Count; i++) {
			if (pedestals[i].battery != null) {
				pedestals[i].battery.Clear();
				pedestals[i].battery = null;
			}
		}
		Refresh(style);
	}

	public static void Refresh()
	{
		for (int i = 0; i < (int)Style.Max; i++) {
			Refresh((Style)i);
		}
	}

	public static void Refresh(Style style)
	{
		var pedestals = GetPedestal(style);
		for (int i = 0; i < pedestals.Count; i++) {
			pedestals[i]._Refresh();
		}
	}

	public static void ForEach(Action<Battery> act)
	{
		for (int i = 0; i < (int)Style.Max; i++) {
			ForEach(act, (Style)i);
		}
	}

	public static void ForEach(Action<Battery> act, Style style)
	{
		var pedestals = GetPedestal(style);
		for (int i = 0; i < pedestals.Count; i++) {
			// Skips slots with no battery and disabled batteries, such as one still playing its
			// creation tween in OnCreate.
			if (pedestals[i]._battery && pedestals[i]._battery.enabled) {
				act(pedestals[i]._battery);
			}
		}
	}

	public static void ForEachPedstal(Action<Pedestal> act)
	{
		for (int i = 0; i < (int)Style.Max; i++) {
			var pedestals = _pedestal[i];
			for (int j = 0; j < pedestals.Count; j++) {
				act(pedestals[j]);
			}
		}
	}

	public Battery battery {
		get { return _battery; }
		private set { _battery = value; }
	}

	/// <summary>
	/// Uses Unity's object bool test, so a destroyed battery counts as empty.
	/// </summary>
	public bool isEmpty { get { return !_battery; } }

	void _Refresh()
	{
		// Battery slots in Check mode show batteryBase0 while filled and batteryBase1 or nothing
		// while empty. Battery slots in None or Always mode are left unchanged, and other styles
		// lose any base.
		switch (style) {
		case Style.Battery:
			if (batteryBase == BetteryBase.Check) {
				if (_battery) {
					SetBatteryBase(Scene.batteryBase0);
					return;
				}
				SetBatteryBase(condition == null || condition.battery != null ? Scene.batteryBase1 : null);
			}
			break;
		default:
			SetBatteryBase(null);
			break;
		}
	}

	void Awake()
	{
		var t = transform;
		_initPos = t.position;
		var levelUp = SKY.UnityTool.Find(transform, "levelup");
		if (levelUp) {
			_levelUp = levelUp.gameObject;
			_levelUp.SetActive(false);
		}
		if (style == Style.Battery && index != -1) {
			_wayPedstal[index] = this;
			BATTERY_X[index] = _initPos.x;
		}
		_pedestal[(int)style].Add(this);
	}

	void Start()
	{
		if (batteryBase == BetteryBase.Always) {
			SetBatteryBase(Scene.batteryBase0);
		}
	}

	/// <summary>
	/// Null destroys the current base. A base with the same name as obj is kept. Otherwise the base
	/// is replaced by a clone under this transform at local zero, with the source's rotation and
	/// scale.
	/// </summary>
	void SetBatteryBase(GameObject obj)
	{
		if (obj == null) {
			if (_batteryBase != null) {
				Destroy(_batteryBase);
				_batteryBase = null;
			}
		} else {
			if (_batteryBase != null) {
				if (_batteryBase.name == obj.name)
					return;
				Destroy(_batteryBase);
			}
			var source = obj.transform;
			_batteryBase = SKY.UnityTool.ClonePrefab(obj, transform);
			_batteryBase.name = obj.name;
			var clone = _batteryBase.transform;
			clone.localEulerAngles = source.localEulerAngles;
			clone.localPosition = Vector3.zero;
			clone.localScale = source.localScale;
		}
	}

	static void _Update()
	{
		if (UICamera.isOverUI || !Input.GetMouseButtonDown(0) || !UIFight.I().isShow)
			return;

		var ray = Scene.fightCamera.ScreenPointToRay(Input.mousePosition);
		// The pedestal layer holds the pedestal colliders; every hit must carry a Pedestal. At most 4
		// hits are stored.
		int hitCount = Physics.RaycastNonAlloc(ray, _update_hit, 100000f, 1 << Define.layerPedestal);
		if (hitCount > 0) {
			bool clicked = false;
			// No break here, so every hit pedestal gets ClickState; MouseClick runs only when none
			// accepted, and stops at the first pedestal that opens the UI.
			for (int i = 0; i < hitCount; i++) {
				if (_update_hit[i].collider.gameObject.GetComponent<Pedestal>().ClickState()) {
					clicked = true;
				}
			}
			if (!clicked) {
				for (int i = 0; i < hitCount; i++) {
					if (_update_hit[i].collider.gameObject.GetComponent<Pedestal>().MouseClick()) {
						break;
					}
				}
			}
		}

		// The player is checked on its layer on every click, whatever the pedestals did.
		hitCount = Physics.RaycastNonAlloc(ray, _update_hit, 100000f, 1 << Define.layerPlayer);
		for (int i = 0; i < hitCount; i++) {
			var player = _update_hit[i].collider.gameObject.GetComponent<Player>();
			if (player != null) {
				player.MouseClick();
				break;
			}
		}
	}

	bool ClickState()
	{
		return _battery && _battery.MouseClick();
	}

	/// <summary>
	/// The panel opens only for Battery slots that hold a battery or show a base, while fire is
	/// allowed. When tableId is 0, it also needs both help flags and an empty slot. Clicks within 3
	/// s of NewPlayerTime are refused: with NewPlayerTime 10, clicks before 13 are ignored.
	/// </summary>
	bool MouseClick()
	{
		if (style != Style.Battery)
			return false;
		if (isEmpty && _batteryBase == null)
			return false;
		if (!GameTask.allowFire)
			return false;
		if (GameTask.tableId == 0) {
			if (!helpMakeBatter || !helpMakeBatterAlone)
				return false;
			if (!isEmpty)
				return false;
		}
		if (Time.time < Player.NewPlayerTime + 3f)
			return false;

		UIBattery.I().Show(this);
		return true;
	}

	void Update()
	{
		// a pedestal without a levelup child has no indicator to show
		if (style == Style.Battery && _levelUp != null) {
			if (_battery != null) {
				_levelUp.SetActive(false);
			} else {
				// An empty slot shows the indicator only when creation is ready, a base is present
				// and fire is allowed.
				_levelUp.SetActive(isBatteryCreateReady && _batteryBase != null && GameTask.allowFire);
			}
		}
	}

	public void Sell()
	{
		Battery.sellCount++;
		// Refunds through the table's sellPrice at BATTERY_SELL_PRICE_RATE, with the amount shown
		// at the pedestal's screen position.
		_battery.table.sellPrice.Sell(SKY.NGUITool.Pos3DTo2D(transform.position, null, null), UIFight.I(), Define.BATTERY_SELL_PRICE_RATE);
		_battery.Clear();
		_battery = null;
		Refresh(style);
	}

	public bool LevelUp(bool isMax = false)
	{
		// isMax jumps straight to createMaxInfo at createMaxPrice; otherwise it goes to the
		// levelUpNext record at its createPrice. A missing record returns false.
		var next = isMax ? _battery.table.createMaxInfo : SKY.TableRecordTemplate<TableBattery, string>.Get(_battery.table.levelUpNext);
		if (next == null)
			return false;

		var price = isMax ? _battery.table.createMaxPrice : next.createPrice;
		if (price.Buy(SKY.NGUITool.Pos3DTo2D(transform.position, null, null), UIFight.I())) {
			var created = next.Create(this, 0d);
			if (created == null)
				return false;
			UIFight.I().ShowLeaveUp(transform);
		}
		return true;
	}

	/// <summary>
	/// Any previous battery is cleared first. A new Battery-style turret starts disabled at zero
	/// scale under the first creation effect. Once that effect's time has passed, the second effect
	/// and sound play, the turret scales back to its original size, and it is then enabled.
	/// </summary>
	public void OnCreate(Battery b)
	{
		if (_battery) {
			_battery.Clear();
		}
		battery = b;

		if (style == Style.Battery) {
			battery.enabled = false;
			var scale = battery.trans.localScale;
			battery.trans.localScale = Vector3.zero;
			var effect = Scene.EffectOnce(Define.BATTERY_CREATE_EFFECT[0], transform.position, false);

			var sequence = new Sequence();
			sequence.AppendInterval(effect.table.time);
			sequence.AppendCallback(() => {
				Scene.EffectOnce(Define.BATTERY_CREATE_EFFECT[1], transform.position, false);
				SKY.Sound.I().PlaySound(Define.BATTERY_CREATE_SOUND, null, false);
			});
			sequence.Append(HOTween.To(battery.trans, Define.BATTERY_CREATE_TIME, new TweenParms().Delay(effect.table.time).Prop("localScale", scale).Ease(Define.BATTERY_CREATE_TYPE)));
			sequence.AppendCallback(() => {
				battery.enabled = true;
			});
			sequence.PlayForward();
		}

		Refresh(style);
		ChangeSameBattery(b);
	}

	public void OnBatteryDie(Battery b)
	{
		// Ignores deaths of batteries this slot no longer holds.
		if (b != _battery)
			return;

		_battery = null;
		Refresh(style);
		ChangeSameBattery(b);
	}

	void ChangeSameBattery(Battery b)
	{
		// Only for root tables with isAttrCheckSame set: every active battery sharing that root
		// recomputes its attributes.
		if (style == Style.Battery && b.table.rootTable != null && b.table.rootTable.isAttrCheckSame) {
			var rootTable = b.table.rootTable;
			ForEach(bet => {
				if (bet.table.rootTable == rootTable) {
					bet.RefreshAttr();
				}
			}, Style.Battery);
		}
	}
}
