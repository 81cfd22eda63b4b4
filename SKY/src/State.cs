/*
 * A timed effect, such as a buff, aura or damage over time, attached to a MonsterObj. The
 * constructor plays the start effects and sounds and runs the begin token, then schedules periodic
 * ticks and the expiry. The owner calls Update each frame until it returns false, and then calls
 * Finished and Clear. Expiry is driven by _timeOver, which OnReplace, ReduceTime and PopSelf
 * adjust.
 */
using UnityEngine;
using System.Collections.Generic;
using SKY;
using DG.Tweening;

//特效、光环、传单
public class State
{
	public class Param
	{
		public MonsterObj monster;
		public Param(MonsterObj m)
		{
			this.monster = m;
		}
		public Vector3 pos
		{
			get
			{
				return monster.trans.position;
			}
		}
		
		public MonsterObj self
		{
			get
			{
				if(monster)
				{
					return monster;
				}
				return null;
			}
		}
	}
	
	private TableState _table;
	private List<Effect> _followEffect;
	private List<AudioSource> _followSound;
	private float _timeOver;
	private bool _isComplete;
	
	private MonsterObj _self;
	private MonsterObj _atk;
	private AttrParam _param;
	private float _nextTime;
	private float _spaceTime;
	private RunTime _runTime;
	private int _spaceCount;
	private int _spaceNum;
	/// <summary>
	/// Resting position of the first follow effect, saved on the first click so that later punches
	/// can reset it.
	/// </summary>
	private System.Nullable<Vector3> _followEffectPos;

    DG.Tweening.Tweener _snakeTween;
	

	public State(TableState info, MonsterObj self, AttrParam param)
	{
		_table = info;
		_self = self;
		_atk = param.atk;
		_param = param;
		
		_self.EffectOnce(_table.beginEffect);
		_runTime = _self.runTime;
		for (int i = 0; i < _table.followEffect.Length; i++) 
		{
			Effect eff = _self.EffectOnce(_table.followEffect[i], true);
			if(eff != null) 
			{
				if(_followEffect == null) _followEffect = new List<Effect>();
				_followEffect.Add(eff);
			}
		}
		
		for (int i = 0; i < _table.followSound.Length; i++) 
		{
			AudioSource audio = Sound.I().PlaySound(_table.followSound[i], null, true);
			if(audio != null)
			{
				if(_followSound == null) _followSound = new List<AudioSource>();
				_followSound.Add(audio);
			}
		}
		
		if(_table.tokenBegin != null)
		{
			_table.tokenBegin.Exec(this, param);
		}
		
		Sound.I().PlaySound(_table.soundBegin);
		
		this._spaceTime = _table.GetSpaceTime(_param);
		// The first tick comes at once when spaceIsBegin is set, and otherwise one interval later:
		// with an interval of 2 at time 10, it comes at 12. An interval of 0 or less means the
		// state never ticks.
		_nextTime = _spaceTime > 0 ? ((_table.spaceIsBegin ? 0 : _spaceTime) + _runTime.time) : float.MaxValue;
		this._spaceCount = (int)_table.GetSpaceCount(_param);
		_spaceNum = 0;
		
		this.OnReplace();
	}

	public MonsterObj self
	{
		get
		{
			return _self;
		}
	}
	
	public bool isComplete
	{
		get
		{
			return _isComplete;
		}
	}

	public TableState table
	{
		get
		{
			return _table;
		}
	}
	
	/// <summary>
	/// Setting the expiry to 0 makes Update return false once run time is past 0.
	/// </summary>
	public void PopSelf()
	{
		this._timeOver = 0;
	}
	
	/// <summary>
	/// Only states with a click token respond. The first follow effect is put back to its saved
	/// position before each punch, so quick repeated clicks don't drift it. It returns true when
	/// the token's Exec gives a non-null result.
	/// </summary>
	public bool MouseClick()
	{
		if(_table.tokenClick != null)
		{
			if(_followEffect != null)
			{
				if(_snakeTween != null && !_snakeTween.IsComplete())
				{
					_snakeTween.Kill();
				}
				if(!_followEffectPos.HasValue)
				{
					_followEffectPos = _followEffect[0].transform.position;
				}
				else
				{
					_followEffect[0].transform.position = _followEffectPos.Value;
				}
				_snakeTween = _followEffect[0].transform.DOPunchPosition(new Vector3(0, 0.5f, 0), 0.3f);
			}
			return (_table.tokenClick.Exec(this) != null);
		}
		return false;
	}

	public void ReduceTime(float time)
	{
		_timeOver -= time;
	}
	
	/// <summary>
	/// Restarts the expiry from now; a limit of 0 or less means the state never expires on time.
	/// </summary>
	public void OnReplace()
	{
		var limitTime = this._table.GetTime(this._param);
		_timeOver = limitTime > 0 ? limitTime + _runTime.time : float.MaxValue;
	}

	//返回值 如果true则继续执行，否则被清理掉
	public bool Update()
	{
		// States that need a living attacker end at once when the attacker is gone.
		if(_table.checkAttacker && !_atk)
		{
			PopSelf();
			return false;
		}
		
		if(_runTime.time >= _nextTime)
		{
			// The interval is recomputed on each tick only when spaceIsTimeEqual is set. The next
			// tick is scheduled from now, so late frames are not caught up.
			if(_table.spaceIsTimeEqual) _spaceTime = _table.GetSpaceTime(_param);
			_nextTime = _runTime.time + _spaceTime;
			for (int i = 0; i < _table.spaceEffect.Length; i++) 
			{
				_self.EffectOnce(_table.spaceEffect[i]);
			}
			
			if(_table.spaceToken != null)
			{
                _table.spaceToken.Exec(_self, _param);
			}
			if(_table.spaceHarm != null)
			{
                float harm = (float)AttrValue.Calc(_table.spaceHarm, _param);
				if(harm != 0)
				{
					_self.OnHit(_atk, harm);
				}
			}
			
			_spaceNum ++;
			// A positive tick count ends the state after that many ticks; 0 means unlimited ticks.
			if(_spaceCount > 0 && _spaceNum >= _spaceCount)
			{
				PopSelf();
			}
		}
		
		return _timeOver >= _runTime.time ;
	}

	private void ClearFollowEffect()
	{
		if(_followEffect != null)
		{
			for (int i = 0; i < _followEffect.Count; i++) 
			{
				_followEffect[i].Release();
			}
			_followEffect = null;
		}
		
		if(_followSound != null)
		{
			for (int i = 0; i < _followSound.Count; i++) 
			{
				SKY.Sound.I().Release(_followSound[i]);
			}
			_followSound = null;
		}
	}

	public void CalcAttr(MonsterObj m)
	{
		AttrValue.CalcAttr(this._table.attr, m);
	}
	
	/// <summary>
	/// Releases the looping effects and sounds and plays the end effect and sound.
	/// </summary>
	public void Finished()
	{
		ClearFollowEffect();
		_self.EffectOnce(_table.overEffect);
		Sound.I().PlaySound(this._table.soundOver);
	}
	
	/// <summary>
	/// The over token runs once: the _isComplete guard makes repeat calls only release follow
	/// effects.
	/// </summary>
	public void Clear()
	{
		ClearFollowEffect();
		if(!_isComplete)
		{
			_isComplete = true;
			if(_table.tokenOver != null)
			{
				_table.tokenOver.Exec(_self.gameObject, _param);
			}
		}
	}
}
