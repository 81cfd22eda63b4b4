/*
 * Timed spawning tasks for a game wave. Preload picks the spawn list ahead of time, so harmSecond
 * and monsterCount can estimate a wave before it runs. Exec then runs Ready and, on success,
 * registers the token with the manager so Update is called each frame. The monster version spawns
 * one list entry per step, waiting that entry's interval; the phalanx version creates its
 * formations during Preload and only paces the steps. The team version keeps lane teams refilled
 * until its total time runs out.
 */
using UnityEngine;
using SKY;
using System.Collections.Generic;

/// <summary>
/// Base for spawn tasks: the defaults report one monster and a harm of 1 until a subclass preloads
/// real data.
/// </summary>
public class TokenTaskCreate : TokenTime {
	public TokenTaskCreate() : base() {}
	
	/// <summary>
	/// 创建前预处理，用于计算一些数据
	/// </summary>
	public virtual void Preload() {}
	
	/// <summary>
	/// 预计造成伤害
	/// </summary>
	/// <value>The harm second.</value>
	public virtual double harmSecond {
		get { return 1; }
	}
	
	/// <summary>
	/// 创建者数量
	/// </summary>
	/// <value>The monster count.</value>
	public virtual int monsterCount {
		get { return 1; }
	}
	
	// 可以重载
	public override TokenBase Exec(object sender, object e, ITokenManage manage) {
		// Marked as running before Ready, so it stays set even when Ready fails and the token is
		// not added.
		_isRun = true;
		if(Ready(sender, e)) {
			manage.Add(this);
			return this;
		}
		return null;
	}
}

public class TokenTaskCreateMonster : TokenTaskCreate {
	protected DropList _monsterDrop;
	protected DropList _createBox;
	protected Express _timeCreate;
	protected Express _createCountExpress;

	protected float _timeNext;
	protected float _timeOver;
	protected GameTask _game;
	protected int _createIndex;
	protected List<Pair<string,float>> _monsterList;
	
	public TokenTaskCreateMonster() : base() {}

	public override bool Parse(ParseParam param) {
		_monsterDrop = DropList.Parse(param.ToString(0u), 0, true);
		_createBox = DropList.Parse(param.ToString(1u), 0, true);
		_timeCreate = AttrValue.Read(param.ToString(2));
		_createCountExpress = AttrValue.Read(param.ToString(3));
		_monsterList = new List<Pair<string, float>>();
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "创建怪物" : "参数:怪物掉落,出生地掉落,[创建时间间隔公式,为0将结束],[创建数量,默认:0不限制]";
	}

	protected override bool Ready(object sender,object e) {
		_game = sender as GameTask;
		_createIndex = 0;
		
		// With one entry, the single spawn waits its own interval. With several, the first Update
		// spawns at once; with none, the first Update ends the task.
		if(_monsterList.Count == 1) {
			_timeNext = GameTask.runTime.time + _monsterList[0].second;
		} else {
			_timeNext = GameTask.runTime.time;
		}
		
		return _game != null;
	}

	/// <summary>
	/// 创建前预处理，用于计算一些数据
	/// </summary>
	public override void Preload() {
		_monsterList.Clear();
		int count = (int)AttrValue.Calc(_createCountExpress);
		// A count of zero or less still yields one draw; ids missing from the monster table are
		// dropped, so the list can be shorter than count.
		if(count <= 0) count = 1;
		string monsterId;
		for(int i=0;i<count;i++) {
			monsterId = _monsterDrop.CalcOne();
			TableMonster node = TableRecordTemplate<TableMonster,string>.Get(monsterId);
			if(node != null) {
				_monsterList.Add(new Pair<string, float>(monsterId,(float)AttrValue.Calc(_timeCreate)));
			}
		}
	}

	/// <summary>
	/// 预计造成伤害
	/// </summary>
	/// <value>The harm second.</value>
	public override double harmSecond {
		get {
			double ret = 0;
			double collect = 0;
			int len = _monsterList.Count;
			int last = len - 1;
			for(int i=0;i<len;i++) {
				if(i < last) collect += _monsterList[i].second;
				// Sums the table's per-second harm of every listed monster; an empty list gives 0.
				ret += TableRecordTemplate<TableMonster,string>.Get(_monsterList[i].first).harmSecond;
			}
			return ret;
		}
	}

	/// <summary>
	/// 创建者数量
	/// </summary>
	/// <value>The monster count.</value>
	public override int monsterCount {
		get {
			return _monsterList.Count;
		}
	}
	
	protected override void Update() {
		if(GameTask.runTime.time < _timeNext) return;
		// After the last spawn, one more interval passes before the task ends.
		if(_createIndex >= _monsterList.Count) {
			PopSelf();
			return;
		}
		CreateMonster(_createIndex);
		_timeNext = GameTask.runTime.time + _monsterList[_createIndex].second;
		_createIndex ++;
	}
	
	protected virtual void CreateMonster(int index) {
		TableMonster.Create(_monsterList[index].first, GameTask.GetCreatePos(_createBox.CalcOne()), true);
	}
}

public class TokenTaskCreatePhalanx : TokenTaskCreateMonster {
	private List<Phalanx> _teams;
	
	public TokenTaskCreatePhalanx() : base() {}

	public override bool Parse(ParseParam param) {
		_teams = new List<Phalanx>();
		return base.Parse(param);
	}
	
	public override string GetDetail(bool is_name) {
		return is_name ? "创建阵形" : "参数:阵形掉落,出生地掉落,[创建时间间隔公式,若为零将结束],[创建数量,默认:0不限制]";
	}
	
	/// <summary>
	/// The formations already exist from Preload, so the steps here only count time.
	/// </summary>
	protected override void CreateMonster(int index) {
	}

	/// <summary>
	/// 创建前预处理，用于计算一些数据
	/// </summary>
	public override void Preload() {
		_monsterList.Clear();
		_teams.Clear();
		int count = (int)AttrValue.Calc(_createCountExpress);
		if(count <= 0) count = 1;
		string teamid;
		for(int i=0;i<count;i++) {
			teamid = _monsterDrop.CalcOne();
			// Formations are built in the scene during Preload, each at a spawn box drawn for it.
			Phalanx node = TablePhalanx.Create(teamid, GameTask.GetCreatePos(_createBox.CalcOne()));
			if(node == null) continue;
			_teams.Add(node);
			_monsterList.Add(new Pair<string, float>(teamid,(float)AttrValue.Calc(_timeCreate)));
		}
	}

	/// <summary>
	/// 预计造成伤害
	/// </summary>
	/// <value>The harm second.</value>
	public override double harmSecond {
		get {
			double ret = 0;
			double collect = 0;
			int len = _monsterList.Count;
			int last = len - 1;
			for(int i=0;i<len;i++) {
				if(i < last) collect += _monsterList[i].second;
				ret += _teams[i].harmSecond;
			}
			return ret;
		}
	}
	
	/// <summary>
	/// 创建者数量
	/// </summary>
	/// <value>The monster count.</value>
	public override int monsterCount {
		get {
			int ret = 0;
			// Counts the monsters across all preloaded formations, not the number of formations.
			for(int i=0;i<_teams.Count;i++) ret += _teams[i].monsterCount;
			return ret;
		}
	}
	
	protected override void Update() {
		// Once a step has run and no monster remains under the monster root, the wait is cut so
		// the next step comes at once.
		if(_createIndex > 0 && Scene.monsterRoot.childCount == 0) {
			_timeNext = 0;
		}
		base.Update();
	}
}

public class TokenTaskCreateTeam : TokenTaskCreateMonster {
	protected DropList _team;
	protected DropList _monster;
	protected Express _totalTime;
	protected float _switchTime;
	
	private List<int> _teamSingleFree;
	private Team[] _teamSingle;
	private Team _teamGroup;
	private float _teamTotalTime;
	private float _createMonsterTime;
	
	public TokenTaskCreateTeam() : base() {}

	public override bool Parse(ParseParam param) {
		_team = DropList.Parse(param.ToString(0), 0, true);
		_monster = DropList.Parse(param.ToString(1), 0, true);
		_totalTime = AttrValue.Read(param.ToString(2));
		param.Read(ref _switchTime, 3);
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "创建队列" : "参数:[队列掉落],怪物掉落,持续时间公式,[单战道间切换时间,为0使用则为多战道]";
	}

	protected override bool Ready(object sender,object e) {
		// The task ends at this absolute time, however far its teams have progressed.
		_teamTotalTime = GameTask.runTime.time + (float)AttrValue.Calc(_totalTime);
		_createMonsterTime = 0;
		// A positive switch time gives one Team per RunWay value below Max; otherwise one team
		// spans all lanes.
		if(_switchTime > 0) {
			_teamSingleFree = new List<int>();
			_teamSingle = new Team[(int)RunWay.Max];
			for(int i=0;i<_teamSingle.Length;i++) {
				_teamSingle[i] = new Team((RunWay)i);
				_teamSingle[i].Reset();
			}
		} else {
			_teamGroup = new Team(RunWay.Max);
			_teamGroup.Reset();			
		}
		return true;
	}
	
	public void CreateTeam(ref Team t) {
		// Stamped before the lookup, so a missing team id still delays the next try by the switch
		// time.
		_createMonsterTime = GameTask.runTime.time;
		string teamid = _team.CalcOne();
		TableTeam node = TableRecordTemplate<TableTeam, string>.Get(teamid);
		if(node == null) return;
		t.Init(node, _monster);
	}

	protected override void Update() {
		if(GameTask.runTime.time >= _teamTotalTime) {
			PopSelf();
			return;
		}
		if(_switchTime > 0) {
			// 更新已完成的
			for(int i=0;i<_teamSingle.Length;i++) _teamSingle[i].OnUpdate();
			// 创建中至少有一个空闲的队列可用
			if(GameTask.runTime.time >= _createMonsterTime + _switchTime) {
				// Gathers every lane whose team has finished and refills one of them at random.
				_teamSingleFree.Clear();
				for(int i=0;i<_teamSingle.Length;i++) {
					if(_teamSingle[i].isComplete) _teamSingleFree.Add(i);
				}
				if(_teamSingleFree.Count > 0) {
					int rand = UnityEngine.Random.Range(0,_teamSingleFree.Count);
					CreateTeam(ref _teamSingle[_teamSingleFree[rand]]);
				}
			}
		} else {
			_teamGroup.OnUpdate();
			// The shared team is refilled as soon as it completes.
			if(_teamGroup.isComplete) CreateTeam(ref _teamGroup);
		}
	}
}
