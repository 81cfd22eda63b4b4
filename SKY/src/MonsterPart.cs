using UnityEngine;

/// <summary>
/// Hittable part of a monster that forwards hits to its owner.
/// </summary>
public class MonsterPart : MonsterObj
{
	MonsterObj _owner;

	public static MonsterPart Create(MonsterObj owner, string dummy, float size)
	{
		var go = new GameObject();
		go.transform.parent = owner.trans;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		go.tag = Define.tagEnemy;
		go.layer = Define.layerEnemy;
		Define.AddBox(go, true, false);
		var box = go.GetComponent<BoxCollider>();
		box.size = Vector3.one * size;
		var part = go.AddComponent<MonsterPart>();
		part._owner = owner;
		// a part is on its owner's side (bullets tell sides by isEnemy)
		part._isEnemy = owner.isEnemy;
		// a part only passes on the hits that reach it: its touching the line does not hit its owner
		part._colliderType = ColliderType.None;
		return part;
	}

	/// <summary>
	/// Hits go to the owner with this part as the hit argument, so the owner can tell which part
	/// was struck.
	/// </summary>
	public override bool OnHit(MonsterObj obj, float power, MonsterObj hit = null)
	{
		return _owner.OnHit(obj, power, this);
	}

	/// <summary>
	/// Pose requests are ignored for parts.
	/// </summary>
	public override void PlayPose(string poseName, bool isLoop, float time = -1)
	{
	}
}
