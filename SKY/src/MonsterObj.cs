/*
 * Base MonoBehaviour for a combatant that keeps live attributes, a current action with an idle
 * fallback, an optional AI and a list of timed states, and sorts trigger contacts by tag. Every
 * frame Update runs the action: when it stops, the AI's OnComplete receives it, or the idle action
 * resumes. Then Update ticks the states. Adding or removing a state rebuilds _attr through
 * StateCalcAttr: it copies the _attrState baseline, applies each state's CalcAttr and then
 * CalcFinal, and keeps current HP. Because of that rebuild, writes meant to last go through
 * ResetAttr and not into _attr alone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base object for everything that fights: monsters, turrets and the player.
/// </summary>
public class MonsterObj : MonoBehaviour
{
	/// <summary>
	/// Decides how OnTriggerEnter reacts when this enemy-tagged object touches the player's side.
	/// Die hits itself with power 1e6 and the other side with 1. Action notifies the current
	/// action's OnCollider and hits the other side with 1. None does nothing.
	/// </summary>
	public enum ColliderType
	{
		Action = 0,
		Die = 1,
		None = 2,
	}

	/// <summary>
	/// One pool shared by all instances. A list is taken on the first StateAdd and given back when
	/// the last state ends or StateClear runs, so _states is null whenever there are no states.
	/// </summary>
	static SKY.ListFree<List<State>> STATE_POOL = new SKY.ListFree<List<State>>();

	protected ActionBase _action;
	protected ActionBase _idleAction;
	/// <summary>
	/// Live values read by every property. StateCalcAttr overwrites them from _attrState, keeping
	/// only HP.
	/// </summary>
	protected AttrData _attr;
	protected AttrData _attrState;
	protected bool _isDied;
	protected List<State> _states;
	/// <summary>
	/// Reference point that moveDistance measures from, on the 2D plane.
	/// </summary>
	protected Vector3 _birthdayPos;
	protected bool _isEnemy;
	protected SKY.ModelBase _model;
	protected Transform _trans;
	protected GameObject _obj;
	protected AiBase _aiBase;
	protected AngleObj _angleObj;
	public bool isShowBossHp;
	public int 激怒脚本次数;
	public bool isAlwaysSpeed;
	public float hitEffectLastTime;
	public object scriptParam;
	public MonsterObj fireTarget;
	protected SKY.RunTime _runTime = GameTask.runTime;
	protected ColliderType _colliderType = ColliderType.Die;
	public double lastHitRate = 1d;

	//================================================================================
	// Properties
	//================================================================================
	public ColliderType colliderType {
		get { return _colliderType; }
		set { _colliderType = value; }
	}

	public AngleObj angleObj {
		get { return _angleObj; }
		set { _angleObj = value; }
	}

	public Vector3 aimDir { get { return _angleObj.GetAimDir(this); } }

	public virtual float radius { get { return 0.5f; } }

	public virtual WeaponBase weapon { get { return null; } }

	public GameObject obj { get { return _obj; } }

	public Transform trans { get { return _trans; } }

	/// <summary>
	/// Rotates Vector3.up by the z angle; for example, z = 90 gives (-1, 0, 0).
	/// </summary>
	public Vector3 moveDir { get { return Quaternion.Euler(0f, 0f, trans.eulerAngles.z) * Vector3.up; } }

	public float moveDistance { get { return SKY.Maths.Distance2D(_trans.position, _birthdayPos); } }

	public SKY.RunTime runTime { get { return _runTime; } }

	public AttrData attr { get { return _attr; } }

	/// <summary>
	/// When isAlwaysSpeed is set, the MOVE_SCALE attribute is ignored.
	/// </summary>
	public float moveScale { get { return isAlwaysSpeed ? 1f : _attr[Attr.MOVE_SCALE]; } }

	public float moveSpeed { get { return moveScale * _attr[Attr.MOVE_SPEED]; } }

	/// <summary>
	/// A speed of zero or less falls back to the MOVE_SPEED attribute. With MOVE_SPEED 4 and scale
	/// 0.5, passing 0 gives 2 and passing 3 gives 1.5.
	/// </summary>
	public float GetMoveSpeed(float speed)
	{
		if (speed <= 0f) {
			speed = _attr[Attr.MOVE_SPEED];
		}
		speed *= moveScale;
		return speed;
	}

	public virtual int monsterType { get { return 0; } }

	public AiBase ai {
		get { return _aiBase; }
		// Setting an AI binds it to this object and starts it at once; null just detaches it.
		set {
			_aiBase = value;
			if (_aiBase != null) {
				_aiBase.owner = this;
				_aiBase.Start();
			}
		}
	}

	public float power { get { return _attr[Attr.HARM_SENOND]; } }

	public bool isEnemy { get { return _isEnemy; } }

	public bool isDied { get { return _isDied; } }

	public bool isFullHp { get { return _attr[Attr.HP] >= _attr[Attr.HP_MAX]; } }

	public ActionBase action { get { return _action; } }

	/// <summary>
	/// Compares references, so it is true only while the stored idle instance itself is running.
	/// </summary>
	public bool actionIsIdle { get { return _action == _idleAction; } }

	public virtual Transform GetFirePos()
	{
		return _trans;
	}

	public virtual bool isHitBack { get { return false; } }

	//================================================================================
	// Functions
	//================================================================================
	public virtual void Awake()
	{
		_obj = gameObject;
		_trans = transform;
		_runTime = GameTask.runTime;
	}

	/// <summary>
	/// Sets the value both live and in the baseline, so it survives the next StateCalcAttr rebuild
	/// while the states' bonuses stay out of the baseline.
	/// </summary>
	public void ResetAttr(Attr attr, double value)
	{
		_attr.set(attr, value);
		_attrState.set(attr, value);
	}

	public void Look(Vector3 target, float angleSpeed = 0)
	{
		_angleObj.Look(this, target, angleSpeed);
	}

	protected void OnPoseEvent(SKY.ModelBase model, SKY.ModelBase.Key key)
	{
		if (_action == null)
			return;
		_action.OnPoseEvent(key);
	}

	/// <summary>
	/// Ignored once dead. An outgoing idle action is only deactivated so it can be resumed later,
	/// unless the new action is itself marked idle; any other outgoing action is cleared. The first
	/// action switched in becomes the idle action if none is set.
	/// </summary>
	public void SwitchAction(ActionBase action, bool isIdleAction = false)
	{
		if (_isDied)
			return;

		if (_action != null) {
			if (!isIdleAction && _idleAction == _action) {
				_action.OnActive(false);
			} else {
				_action.Clear();
			}
		}

		if (action != null) {
			action.owner = this;
			action.Start();
		}
		_action = action;
		if (isIdleAction || _idleAction == null) {
			_idleAction = action;
		}
	}

	public virtual void PlayPose(string poseName, bool isLoop, float time = -1)
	{
		// Looping poses request no key event and one-shot poses request End; time is not used
		// here.
		_model.PlayPose(poseName, isLoop, isLoop ? SKY.ModelBase.PoseKeyEvent.None : SKY.ModelBase.PoseKeyEvent.End, 0.2f);
	}

	/// <summary>
	/// An empty name falls back to the virtual PlayIdle, which does nothing in this base class.
	/// </summary>
	public void PlayIdle(string poseIdle)
	{
		if (!string.IsNullOrEmpty(poseIdle)) {
			PlayPose(poseIdle, true, -1f);
		} else {
			PlayIdle();
		}
	}

	public virtual void PlayIdle()
	{
	}

	/// <summary>
	/// Returns null if the effect fails to load. The first table parameter picks between following
	/// this transform with zero offset and being placed once at its current position.
	/// </summary>
	public SKY.Effect EffectOnce(string id, bool isLoop = false)
	{
		var effect = SKY.Effect.Load(id, _runTime);
		if (effect == null)
			return null;

		switch (effect.table.param[0]) {
		case "跟随":
			var track = new SKY.EffectTrackOffsetTarget();
			track.SetParam(Vector3.zero, SKY.EffectTrackOffsetTarget.PosType.绝对偏移, SKY.EffectTrackOffsetTarget.AngleType.None);
			effect.AddTrack(track, new SKY.Effect.Param(trans));
			break;
		default:
			effect.trans.position = trans.position;
			break;
		}
		effect.isLoop = isLoop;
		effect.Ready();
		return effect;
	}

	public virtual bool OnHit(MonsterObj obj, float power, MonsterObj hit = null)
	{
		return false;
	}

	/// <summary>
	/// After a stopped action is finished and cleared, the AI decides what comes next. _action
	/// keeps pointing at the finished action until the AI switches, and without an AI the idle
	/// action is reactivated.
	/// </summary>
	protected virtual void Update()
	{
		if (_action != null) {
			_action.Update();
			if (!_action.isRun) {
				_action.Finished();
				_action.Clear();
				if (_aiBase != null) {
					_aiBase.OnComplete(_action);
				} else if (_idleAction != null) {
					_action = _idleAction;
					_action.OnActive(true);
				} else {
					_action = null;
				}
			}
		}

		if (_states != null) {
			bool changed = false;
			int i = 0;
			// i only advances when a state survives, because RemoveAt shifts the next state into
			// slot i. Attributes are rebuilt once after all removals.
			while (i < _states.Count) {
				if (!_states[i].Update()) {
					var state = _states[i];
					state.Finished();
					state.Clear();
					_states.RemoveAt(i);
					changed = true;
					if (_states.Count == 0) {
						// The empty list goes back to the pool at once, which is why the loop must
						// stop here.
						STATE_POOL.Free(_states);
						_states = null;
						break;
					}
				} else {
					i++;
				}
			}
			if (changed) {
				StateCalcAttr();
			}
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		// Branches first on this object's own tag, then on the other object's tag. Any other tag
		// of this object is ignored.
		switch (tag) {
		case "飞行障碍":
			var obstacleTarget = other.gameObject.GetComponent<MonsterObj>();
			OnHit(obstacleTarget, 0f, null);
			break;
		case "飞船":
			var itemFly = other.gameObject.GetComponent<ItemFly>();
			itemFly.OnHit(this, 0f, null);
			break;
		case "敌人":
			switch (other.gameObject.tag) {
			case "玩家":
				var player = other.gameObject.GetComponent<MonsterObj>();
				switch (_colliderType) {
				case ColliderType.Die:
					// Power 1e6 destroys this object on contact, while the player takes 1.
					OnHit(player, 1e+06f, null);
					player.OnHit(this, 1f, null);
					break;
				case ColliderType.Action:
					if (_action != null) {
						_action.OnCollider();
					}
					player.OnHit(this, 1f, null);
					break;
				case ColliderType.None:
					break;
				}
				break;
			case "平台":
			case "主角":
				switch (_colliderType) {
				case ColliderType.Die:
					OnHit(this, 1e+06f, null);
					Player.I().OnHit(this, 1f, null);
					break;
				case ColliderType.Action:
					if (_action != null) {
						_action.OnCollider();
					}
					Player.I().OnHit(this, 1f, null);
					break;
				case ColliderType.None:
					break;
				}
				break;
			case "子弹":
				// An enemy is hit by a bullet only where Define.bulletHasValid accepts its
				// position, and only if it is alive and the bullet has isColliderHit set.
				if (!Define.bulletHasValid(trans.position))
					return;
				var bullet = other.gameObject.GetComponent<Bullet>();
				var self = gameObject.GetComponent<MonsterObj>();
				if (!self.isDied && bullet.isColliderHit) {
					bullet.Attack(self);
				}
				break;
			}
			break;
		case "子弹":
			switch (other.gameObject.tag) {
			case "子弹":
				// Bullets pass through each other.
				return;
			case "玩家":
				var bulletToPlayer = gameObject.GetComponent<Bullet>();
				bulletToPlayer.Attack(other.gameObject.GetComponent<MonsterObj>());
				break;
			case "平台":
				var bulletToShip = gameObject.GetComponent<Bullet>();
				bulletToShip.AttackShip();
				break;
			case "主角":
				var bulletToHero = gameObject.GetComponent<Bullet>();
				bulletToHero.Attack(Player.I());
				break;
			case "敌人":
				var bulletToEnemy = gameObject.GetComponent<Bullet>();
				bulletToEnemy.Attack(other.gameObject.GetComponent<MonsterObj>());
				break;
			}
			break;
		default:
			return;
		}
	}

	//================================================================================
	// States
	//================================================================================
	public State StateFind(TableState info)
	{
		if (_states == null)
			return null;

		for (int count = _states.Count, i = 0; i < count; i++) {
			if (_states[i].table == info) {
				return _states[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Only the first state with this id is finished, removed and followed by a rebuild.
	/// </summary>
	public void StateDel(string stateId)
	{
		if (_states == null)
			return;

		for (int count = _states.Count, i = 0; i < count; i++) {
			if (_states[i].table.id == stateId) {
				_states[i].Finished();
				_states[i].Clear();
				_states.RemoveAt(i);
				StateCalcAttr();
				break;
			}
		}
	}

	public void StateAdd(string[] id, AttrParam param)
	{
		if (_isDied || id.Length == 0)
			return;

		for (int i = 0; i < id.Length; i++) {
			StateAdd(id[i], param);
		}
	}

	/// <summary>
	/// Returns null when dead, on an empty or unknown id, or when SHIELD &gt; 0 and the state is
	/// not helpful. Unless the table sets checkAttacker, an existing state with the same id gets
	/// OnReplace and no copy is added; with checkAttacker, duplicates stack.
	/// </summary>
	public State StateAdd(string id, AttrParam param)
	{
		if (_isDied)
			return null;
		if (string.IsNullOrEmpty(id))
			return null;

		var table = SKY.TableRecordTemplate<TableState, string>.Get(id);
		if (table == null)
			return null;

		if (_attr != null && _attr[Attr.SHIELD] > 0f && !table.isHelpful)
			return null;

		if (_states == null) {
			_states = STATE_POOL.Create();
			// Cleared because pooled lists are reused.
			_states.Clear();
		} else if (!table.checkAttacker) {
			for (int i = 0; i < _states.Count; i++) {
				if (_states[i].table.id == id) {
					_states[i].OnReplace();
					return null;
				}
			}
		}

		var state = new State(table, this, param);
		_states.Add(state);
		StateCalcAttr();
		return state;
	}

	/// <summary>
	/// HP is saved and restored so a rebuild neither heals nor resets damage: HP 30 with a baseline
	/// of 100 stays 30.
	/// </summary>
	protected void StateCalcAttr()
	{
		if (_attr == null)
			return;

		double hp = _attr.get(Attr.HP);
		_attr.Copy(_attrState);
		if (_states != null) {
			for (int i = 0; i < _states.Count; i++) {
				_states[i].CalcAttr(this);
			}
		}
		_attr.CalcFinal();
		_attr.set(Attr.HP, hp);
	}

	/// <summary>
	/// States are cleared without Finished being called, then the list returns to the pool.
	/// </summary>
	public void StateClear()
	{
		if (_states == null)
			return;

		for (int count = _states.Count, i = 0; i < count; i++) {
			_states[i].Clear();
		}
		STATE_POOL.Free(_states);
		_states = null;
	}

	/// <summary>
	/// Calls PopSelf on every state whose table type intersects the given type according to
	/// SKY.EnumSet.IsIntersect.
	/// </summary>
	public void StateExpel(int type)
	{
		if (_states == null)
			return;

		for (int count = _states.Count, i = 0; i < count; i++) {
			if (SKY.EnumSet.IsIntersect(_states[i].table.type, type)) {
				_states[i].PopSelf();
			}
		}
	}

	protected virtual void OnDestroy()
	{
		StateClear();
		if (_action != null) {
			_action.Clear();
			_action = null;
		}
	}
}
