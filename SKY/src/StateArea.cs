using UnityEngine;

/// <summary>
/// An area monster that removes its own GameObject, after the base update, once it has no states
/// left.
/// </summary>
public class StateArea : MonsterObj
{
	protected override void Update()
	{
		base.Update();
		if(_states == null)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
