/*
 * Spawns falling monsters in timed rounds: each round picks how many monsters drop side by side
 * and their lanes, then fires a set number of volleys spaced by the column interval, and the token
 * ends after the last round. Parse stores drop lists and expressions. Ready resets the counters,
 * picks the monster up front when one is shared by all, and may add a state to the caster that
 * Clear removes. Update is a small state machine driven by _timeNext, _colNum and _roundNum.
 */
using System.Collections.Generic;
using SKY;
using UnityEngine;

/// <summary>
/// 创建队形流星雨形
/// 是随机怪，随机位置
/// 轮数量
/// 分割 列 和 数量 列数量
/// 分割 行 和 轮之间间隔
/// 被这两个分割 怪物数量
/// </summary>
public class TokenCreateRandDropTeam : TokenTime {
	// 随机类型
	protected enum RandType {
		Start,	// 开场随机
		Round,	// 每轮随机
		Col,	// 每列随机
		One,	// 全部随机
	}
	protected RandType _rand;
	protected DropList _monsterDrop;
	protected float _startY;
	protected float _speed;
	protected Express _rowCount;
	protected Express _roundTime;
	protected Express _roundCount;
	protected Express _colTime;
	protected Express _colCount;
	protected DropList _stateDrop;

	//------------------------
	private int _roundNum;
	private int _colNum;
	private int _createNum;
	private float _timeNext;
	private float _timeColSpace;
	private string _monsterCreate;
	private List<string> _monster;
	private List<int> _wayCol;
	private WayRand _wayRand;
	private State _state;
	
	public TokenCreateRandDropTeam() : base() {}

	public override string GetDetail(bool is_name) {
		return is_name ? "创建随机下落队形" : "有名参数:怪物,[随机:全相同,轮相同,列相同,全随机],起始高度,移动速度,每轮几列,轮数量,"+
			"轮间隔,列数量,列间隔,状态";
	}

	public override bool Parse(ParseParam param) {
		_monsterDrop = DropList.Parse(param.ToString(0u,"怪物"), 0, true);
		switch(param.ToString(1u,"随机")) {
		case "全相同":
			_rand = RandType.Start;
			break;
		case "轮相同":
			_rand = RandType.Round;
			break;
		case "全随机":
			_rand = RandType.One;
			break;
		default:
			_rand = RandType.Col;
			break;
		}
		param.Read(ref _startY, "起始高度", 2u, 10);
		param.Read(ref _speed, "移动速度", 3u, -1);
		_rowCount = AttrValue.Read(param.ToString(4u, "每轮几列"));
		_roundCount = AttrValue.Read(param.ToString(5u, "轮数量"));
		_roundTime = AttrValue.Read(param.ToString(6u, "轮间隔"));
		_colCount = AttrValue.Read(param.ToString(7u,"列数量"));
		_colTime = AttrValue.Read(param.ToString(8u,"列间隔"));
		_stateDrop = DropList.Parse(param.ToString(9u,"状态"), 0, true);
		return true;
	}
	
	protected override bool Ready(object sender,object e) {
		_timeNext = 0;
		_colNum = 0;
		// The round set-up step decrements first, so with a round count of 3, set-ups run while
		// this goes 3, 2, 1, 0, and the token pops at -1.
		_roundNum = (int)AttrValue.Calc(_roundCount)+1; // 最大步数
		if(_rand == RandType.Start) {
			_monsterCreate = _monsterDrop.CalcOne();
		}
		if(_rand == RandType.Col) {
			_monster = new List<string>();
		}
		_wayRand = new WayRand();
		_wayCol = new List<int>();
		string stateID = _stateDrop.CalcOne();
		if(!string.IsNullOrEmpty(stateID)) {
			AttrParam param = e as AttrParam;
			_state = param.self.StateAdd(stateID, param);
		}
		return true;
	}

	protected override void Clear() {
		base.Clear();
		if(_state != null) {
			_state.PopSelf();
			_state = null;
		}
	}

	protected override void Update() {
		if(GameTask.runTime.time < _timeNext) return;
		_colNum --;
		if(_colNum <= 0) {
			_roundNum --;
			if(_roundNum < 0) {
				PopSelf();
				return;
			}
			// With a column count of 2 this is 3: the set-up step used one decrement, volleys fire
			// at 2 and 1, and reaching 0 starts the next round.
			_colNum = (int)AttrValue.Calc(_colCount)+1; // 设定轮的这一步不创建
			_timeColSpace = Mathf.Max(0, (float)AttrValue.Calc(_colTime));
			// The first volley of a round waits the round interval; later volleys wait
			// _timeColSpace.
			_timeNext = GameTask.runTime.time + Mathf.Max(0, (float)AttrValue.Calc(_roundTime));
			_createNum = (int)AttrValue.Calc(_rowCount);
			// Volleys read _wayCol[i] for each of the _createNum monsters, so the list must hold
			// that many lane indexes after this call.
			_wayRand.GetRandWay(_createNum, _wayCol);
			switch(_rand) {
			case RandType.Round:
				_monsterCreate = _monsterDrop.CalcOne();
				break;
			case RandType.Col:
				_monster.Clear();
				for(int i=0; i<_createNum; i++) { _monster.Add(_monsterDrop.CalcOne());}
				break;
			}
		} else {
			// 决定下一次创建剩余间隔
			_timeNext = GameTask.runTime.time + _timeColSpace;
			for(int i=0; i<_createNum; i++) {
				int trackIndex = _wayCol[i];
				// Each monster spawns at its lane's x and the start height, then moves straight
				// down at _speed.
				Monster m = TableMonster.Create(
					GetCreateMonster(i),
					new Vector3(Pedestal.BATTERY_X[trackIndex],_startY),
					true
				);
				if(m != null) m.SwitchAction(new ActionMove(Vector3.down,_speed,0),true);
			}
		}
	}
	
	// 随机出要创建的怪
	private string GetCreateMonster(int col) {
		switch(_rand) {
		case RandType.Start:
		case RandType.Round:
			return _monsterCreate;
		case RandType.Col:
			return _monster[col];
		default:
			return _monsterDrop.CalcOne();
		}
	}
}
