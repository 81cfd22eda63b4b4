///游戏对象
public class GameObj
{
	public GameObj()
	{
	}

	/// <summary>
	/// 参数是OBJ的实例ID号
	/// </summary>
	public virtual bool Load(uint id, object param)
	{
		// The base class loads nothing. Subclasses override this to return true on success.
		return false;
	}

	/// <summary>
	/// 每一次更新
	/// </summary>
	public virtual void OnUpdate()
	{ }

	/// <summary>
	/// 清除
	/// </summary>
	public virtual void Clear()
	{ }
}
