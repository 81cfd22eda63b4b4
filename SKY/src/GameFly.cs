/*
 * Scrolls a fly-section root transform downward and spawns rows of fly items under it, driven by a
 * TableFly picked in Load. Update returns false while no table is active. Otherwise it moves the
 * root by speed times elapsed time. After endTime it keeps scrolling until overLength is covered,
 * then deletes the children and drops the table. Spawning walks the table's team rows in a cycle,
 * limiting diamonds and hearts by counts set in Load.
 */
using System.Collections.Generic;
using SKY;
using UnityEngine;
/// <summary>
/// 飞行障碍
/// </summary>
public class GameFly
{
	Monster _flyMain;//飞行障碍主角

	/// <summary>
	/// 飞行障碍主角
	/// </summary>
	public Monster flyMain
	{
		get
		{
			return _flyMain;
		}
	}
	
	/// <summary>
	/// 添加一个Root
	/// </summary>
	Transform _root;

	/// <summary>
	/// Static, so the current main transform is shared by all GameFly instances and can be read
	/// without one.
	/// </summary>
	static Transform _flyMainTrans;
	

	TableFly _table;
	float _startTime;
	float _runLength;
	int _index;
	int _rmbCount;
	int _hpCount;

	public static Transform flyMainTrans
	{
		get
		{
			return _flyMainTrans;
		}
	}

	public void SetMain(Monster m)
	{
		UIFight.I().ShowFlyHelp();
		_flyMain = m;
		_flyMainTrans = m.transform;
	}

	public GameFly()
	{
		_root = GameObject.Find("/Scene/fly").transform;
	}

	public void Clear()
	{
		if (_flyMain)
		{
			GameObject.Destroy(_flyMain.gameObject);
			_flyMain = null;
		}

		UnityTool.DelChilds(_root.gameObject);
	}

	float _createLength;
	TableFly.Team _team;

	public void Load()
	{
		string name = DropList.CalcOne(GameTask.table.gameTypeParam);
		_table = TableFly.Get(name);

		// An empty table counts as no fly section: _table stays null and Update returns false.
		if (_table.array.Count == 0)
		{
			_table = null;
			return;
		}
		// FLY_OFFSET_Y keeps the fly layer away from the normal field. The root then scrolls
		// down by speed * time.
		_root.localPosition = new Vector3(0, _table.startLength + Define.FLY_OFFSET_Y);
		_runLength = 0f;
        _startTime = Time.time;
		_index = -1;
		_createLength = 0f;
		_itemTable = null;
		_row = 0;

		_rmbCount = (int)AttrValue.Calc(_table.rmbCount);
		_hpCount = (int)AttrValue.Calc(_table.hpCount);
	}

	TableItem _itemTable;

	int _row;

	static Dictionary<string, int> ys;


	List<float> _col = new List<float>();
	float[] COL_MAX = StringTool.ToArrayFloat(Config.I().Read("关卡", "飞行X")); //飞行排布区间

	public bool Update()
	{
		if (_table == null)
		{
			return false;
		}
			float runTime = Time.time - _startTime;
			_runLength = runTime * _table.speed;	
			_root.localPosition = new Vector3(0, _table.startLength - _runLength + Define.FLY_OFFSET_Y);

		if (runTime >= _table.endTime)
		{
			runTime -= _table.endTime;
			float runLen = runTime * _table.speed;
			if (runLen >= _table.overLength)
			{
				_table = null;
				UnityTool.DelChilds(_root.gameObject);
			}
			return true;
		}

		// A row spawns once _runLength reaches _createLength. Because the root sits at startLength
		// - _runLength, each new row appears at local height startLength (plus the offset) under
		// the root's parent.
		if (_runLength >= _createLength)
		{
			// Starting a new team uses up this Update call without spawning anything; its rows
			// appear on later calls.
			if (_row <= 0)
			{
				_index++;
				if (_index >= _table.array.Count)
				{
					_index = 0;
				}

				string[] row = _table.array[_index];
				_team = TableFly.GetTeam(DropList.CalcOne(StringTool.ToString(row, 0)));

				_itemTable = TableRecordTemplate<TableItem, string>.Get(_team.name);
				_row = (int)AttrValue.Calc(_team.row);

				if (_itemTable != null)
				{
					switch (_itemTable.id)
					{
						case "飞行钻石":
							if (!Define.少量钻石 && _rmbCount > 0)
							{
								_rmbCount--;
							}
							else
							{
								_itemTable = null;
								_row = 0;
							}
							break;

						case "飞行桃心":
							if (_hpCount > 0)
							{
								_hpCount--;
							}
							else
							{
								_itemTable = null;
								_row = 0;
							}
							break;
					}

					//确定这行需要生成几个
					int col = (int)AttrValue.Calc(_team.col);

					//随机打乱可生成的列坐标
					ArrayTool.RandomShuffle(COL_MAX);

					// COL_MAX is shuffled in place and its first col entries are taken, giving col
					// distinct x positions; a col larger than COL_MAX's length throws.
					_col.Clear();
					for (int i = 0; i < col; i++)
					{
						_col.Add(COL_MAX[i]);
					}
				}
			}
			else
			{
				_row--;
				if (_itemTable != null)
				{
					Vector3 pos;
					pos.y = _createLength;
					pos.z = 0;
					for (int i = 0; i < _col.Count; i++)
					{
						pos.x = _col[i];
						_itemTable.CreateFly(pos, _root);
					}
				}

				// spaceNext sets the gap between teams, and spaceUnit sets the gap between rows
				// inside one team.
				if (_row <= 0)
				{
					_createLength += (float)Express.CalcExpress(_table.spaceNext);
				}
				else
				{
					_createLength += (float)Express.CalcExpress(_table.spaceUnit);
				}
			}
		}

		return true;
	}
}
