/*
 * Game clock that adds Time.deltaTime to _time only while isRun is true; pausing zeroes
 * _deltaTime, so the clock holds still.
 */
using SKY;
using UnityEngine;

/// <summary>
/// 游戏世界时间
/// </summary>
public class GameRunTime : RunTimeClient
{
	bool _isRun = true;

	/// <summary>
	/// 是否继续
	/// </summary>
	public bool isRun
	{
		get
		{
			return _isRun;
		}
		set
		{
			_isRun = value;
			if (!_isRun)
			{
				_deltaTime = 0;
			}
		}
	}


	protected override void UpdateTime()
	{
		if (isRun)
		{
			_deltaTime = Time.deltaTime;
			_time += _deltaTime;
		}
		else
		{
			_deltaTime = 0f;
		}
	}

	public void Clear()
	{
		_deltaTime = _time = 0f;
	}
}
