/*
 * A Monster whose model is a ModelNull, so it has no visible poses and only raises pose events; it
 * runs actions without the base Update.
 */
using UnityEngine;
using SKY;
public class ScriptAi : Monster
{

	public void InitScript(TableMonster t, bool isEnemy)
	{
		_table = t;
		_model = new ModelNull();
		_model.PoseEvent += OnPoseEvent;
		_runTime = GameTask.runTime;
		_isDied = false;
		_isEnemy = isEnemy;
		_birthdayPos = _trans.position;
		_angleObj = this._table.angleObj;
		// Follow effects are played looping and parented to this transform.
		for (int i = 0; i < _table.followEffect.Length; i++) 
		{
			EffectTool.PlayOnce(_table.followEffect[i], trans.position, true, this.trans);
		}
	}

	public override int monsterType
	{
		get
		{
			return -1;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, 0.5f);
	} 

	//AI行为
    protected override void Update()
	{
		_model.Update();
		
		if(_action != null)
		{
			_action.Update();
			// When an action finishes, it is cleaned up and handed to _aiBase if there is one.
			// Otherwise the idle action is reactivated if there is one, and if neither exists the
			// action slot is emptied.
			if(_action.isRun == false)
			{
				_action.Finished();
				_action.Clear();
				if(_aiBase != null)
				{
					_aiBase.OnComplete(_action);
				}
				else if(_idleAction != null)
				{
					_action = _idleAction;
					_action.OnActive(true);
				}
				else
				{
					_action = null;
				}
			}
		}
	}
}
