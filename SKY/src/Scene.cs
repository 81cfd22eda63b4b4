/*
 * Holds static handles to the battle scene's fixed roots (monsters, bullets, items, team, cards,
 * friends, area states, paths, pets), which the static constructor finds by path once. An instance
 * obtained through I() owns the current GameObj: Load clears everything and then loads, OnUpdate
 * forwards each frame, and Clear tears the roots down. It also applies area damage, runs monster
 * queries, keeps a counted gray overlay, and plays camera shake and zoom tweens. The monster
 * queries read the children of monsterRoot on every call, so they always see the live set. If any
 * named object is missing when Scene is first used, the static constructor fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using SKY;

//场景接口
public class Scene 
{
    private static Transform _bulletRoot;	//炮弹根目录
    private static Transform _itemRoot;		//道具根目录
	private static Transform _monsterRoot;	//怪的根目录
	private static Transform _teamRoot;
	private static Transform _friendRoot;		//友军的根目录
	private static Transform _cardRoot;		//卡片的位置
	private static Transform _areaStateRoot;
	private static Transform _sceneRoot;	//战斗部分的场景
	private static Transform _pathRoot;
	private static Transform _petRoot;
	private static Transform _防御圈;
    private static Camera _fightCamera;		//战斗场景的摄像机
    private static GameObject _grayObj;		//灰屏的物体
    /// <summary>
    /// Nesting depth for ShowGray; the overlay is visible only while this is above zero.
    /// </summary>
    private static int _grayCount;			//灰屏的层数
    public static GameObject batteryBase0;	//炮塔的底座（单独）
    public static GameObject batteryBase1;	//炮塔底座（透明）	
    /// <summary>
    /// Rest position of the fight camera, recorded once; shake and zoom always start from it or
    /// return to it.
    /// </summary>
    private static Vector3 _cameraInitPos;
    /// <summary>
    /// Runs once, before Scene is first touched. The pet path and the two battery-base paths have
    /// no leading slash, so they are matched relative to any parent rather than from the root.
    /// SceneRoot is marked DontDestroyOnLoad so it survives scene loads. The gray object is nudged
    /// to local z -0.1 and hidden.
    /// </summary>
    static Scene()
	{
        _防御圈 = GameObject.Find("/Scene/防御圈").transform;
        _cardRoot = GameObject.Find("/Scene/card").transform;
        _monsterRoot = GameObject.Find("/Scene/monster").transform;
        _bulletRoot = GameObject.Find("/Scene/bullet").transform;
        _itemRoot = GameObject.Find("/Scene/item").transform;
        _teamRoot = GameObject.Find("/Scene/team").transform;
        _pathRoot = GameObject.Find("/Scene/path").transform;
        _areaStateRoot = GameObject.Find("/Scene/areaState").transform;
        _friendRoot = GameObject.Find("/Scene/friend").transform;
        _grayObj = GameObject.Find("/Scene/gray");
        _sceneRoot = GameObject.Find("/SceneRoot/").transform;
        _petRoot = GameObject.Find("Scene/airPlane/pet").transform;
        UnityEngine.Object.DontDestroyOnLoad(_sceneRoot.gameObject);
        _fightCamera = GameObject.Find("/Scene/camera").GetComponent<Camera>();
        _grayObj.transform.localPosition = new Vector3(0, 0, -0.1f);
        _grayObj.SetActive(false);
        _cameraInitPos = _fightCamera.transform.position;
        batteryBase0 = GameObject.Find("防御圈/炮座/单独炮座");
        batteryBase1 = GameObject.Find("防御圈/炮座/透明炮座");
    }

    /// <summary>
    /// Static, but set by the instance constructor, so each new Scene replaces it with a fresh
    /// GameTask; the game property returns null until an instance exists.
    /// </summary>
    static GameObj _game;
	public Scene()
	{
		_game = new GameTask();
	}
	public static Scene I()
	{
		return Singleton<Scene>.Instance;
	}

	public static Transform monsterRoot
	{
		get
		{
			return _monsterRoot;
		}
	}

	public static Transform itemRoot
	{
		get
		{
			return _itemRoot;
		}
	}

	public static Transform bulletRoot
	{
		get
		{
			return _bulletRoot;
		}
	}
	public static Transform friendRoot
	{
		get
		{
			return _friendRoot;
		}
	}
	public static Transform sceneRoot
	{
		get
		{
			return _sceneRoot;
		}
	}

	public static Transform pathRoot
	{
		get
		{
			return _pathRoot;
		}
	}

	public static Transform petRoot
	{
		get
		{
			return _petRoot;
		}
	}

	public static Transform cardRoot
	{
		get
		{
			return _cardRoot;
		}
	}
	public static Transform teamRoot
	{
		get
		{
			return _teamRoot;
		}
	}

	public static Transform 防御圈
	{
		get
		{
			return _防御圈;
		}
	}

	public static Transform areaStateRoot
	{
		get
		{
			return _areaStateRoot;
		}
	}

	public static GameObject grayObj
	{
		get
		{
			return _grayObj;
		}
	}

	public static Camera fightCamera
	{
		get
		{
			return _fightCamera;
		}
	}

	public static GameObj game
	{
		get
		{
			return _game;
		}
	}


	/// <summary>
	/// Forces the overlay off whatever the nesting, for a fresh start.
	/// </summary>
	public static void ResetGray()
	{
		_grayCount = 0;
		_grayObj.SetActive (false);
	}
	//显示灰度
	public static void ShowGray(bool v)
	{
		if(v)
		{
			_grayCount++;
		}
		else
		{
			_grayCount--;
		}
		_grayObj.SetActive (_grayCount > 0);
	}

	//清理一些东西
	public void Clear()
	{
		// Monsters are first hit through OnHit with huge damage, so non-boss monsters go through
		// their hit handling before every child of the roots is deleted. The static Pedestal and
		// Monster collections and the game are reset last.
		ClearMonster();
        Pedestal.ForEach(p => { p.Clear(); });
        SKY.UnityTool.DelChilds(_monsterRoot.gameObject, true);
		SKY.UnityTool.DelChilds(_itemRoot.gameObject, true);
		SKY.UnityTool.DelChilds(_bulletRoot.gameObject, true);
		SKY.UnityTool.DelChilds(_teamRoot.gameObject, true);
		SKY.UnityTool.DelChilds(_cardRoot.gameObject, true);
		SKY.UnityTool.DelChilds(_friendRoot.gameObject, true);
        SKY.UnityTool.DelChilds(_areaStateRoot.gameObject, true);
        Pedestal.Clear();
        Monster.Clear();
        _game.Clear();
	}
	
	/// <summary>
	/// Hits every MonsterObj collider overlapping the sphere on the single layer given; layer 9
	/// gives mask 1 &lt;&lt; 9 = 512. No source is passed. The hit effect plays only on monsters
	/// still alive after the hit.
	/// </summary>
	public void Bomb(Vector3 pos, float radius, float power, string hitAni, int layer)
	{
		Collider[] cols = Physics.OverlapSphere(pos, radius, 1 << layer);
		for (int i = 0; i < cols.Length; i++) 
		{
			MonsterObj m = cols[i].gameObject.GetComponent<MonsterObj>();
			if(m != null)
			{
				m.OnHit(null, power, null);
				if(!m.isDied)
				{
					EffectOnce(hitAni, m.trans.position);
				}
			}
		}
	}
	//会返回命中的怪的数量
	public int Bomb(MonsterObj source, float radius, float power, string bombAni, string hitAni, int layer)
	{
		// Unlike the overlap overload, this one credits the hit to source, caps damage on bosses,
		// and counts hits.
		Vector3 pos = source.trans.position;
		
		EffectOnce(bombAni, pos);
		
        // The cast starts 5 units toward -z and sweeps 10 along +z, so it catches colliders from
        // z-5 to z+5 around the source, whatever their depth.
        RaycastHit[] rets = Physics.SphereCastAll(pos + new Vector3(0, 0, -5), radius, Vector3.forward, 10, 1 << layer);
		int num = 0;
		for (int i = 0; i < rets.Length; i++) 
		{
            MonsterObj m = rets[i].collider.gameObject.GetComponent<MonsterObj>();
			if(m != null)
			{
				// The current boss, or any monster showing a boss HP bar, takes exactly 1 damage
				// no matter what power is.
				if(m == GameTask.boss || m.isShowBossHp)
				{
					m.OnHit(source, 1, null);
				}
				else
				{
					m.OnHit(source, power, null);
				}
				if(!m.isDied)
				{
					EffectOnce(hitAni, m.trans.position);
					// Only survivors are counted, so a monster killed by this blast does not add
					// to the returned number.
					num++;
				}
			}
		}
        return num;
	}
	
	/// <summary>
	/// Hits the monsters whose centre is in the width × height rectangle centred on the source, with
	/// Bomb's rules: the boss or a boss HP bar takes 1, the hit effect only on survivors.
	/// </summary>
	public void RectBomb(MonsterObj source, float height, float width, float power, string bombAni, string hitAni)
	{
		Vector3 pos = source.trans.position;
		EffectOnce(bombAni, pos);
		Monster[] monsters = monsterRoot.GetComponentsInChildren<Monster>();
		for (int i = 0; i < monsters.Length; i++)
		{
			MonsterObj m = monsters[i];
			Vector3 p = m.trans.position;
			// The test uses centres and half-extents: with width 4, a monster counts when |dx| is
			// 2 or less, edges included.
			if(Mathf.Abs(p.x - pos.x) > width / 2 || Mathf.Abs(p.y - pos.y) > height / 2) continue;
			m.OnHit(source, m == GameTask.boss || m.isShowBossHp ? 1 : power, null);
			if(!m.isDied)
			{
				EffectOnce(hitAni, p);
			}
		}
	}
	
	public void OnUpdate()
	{
		_game.OnUpdate();
	}
	
	public void ClearMonster(uint dropItem = 0)
	{
		// The array is a snapshot, so monsters that leave the root while being hit don't upset the
		// loop. The boss is skipped and left alive.
		Monster[] monsters = monsterRoot.GetComponentsInChildren<Monster>();
		
		int len = monsters.Length;
		for (int i = 0; i < len; i++) 
		{
			if(monsters[i] != GameTask.boss)
			{
				monsters[i].OnHit(null, 1000000);
			}
		}
	}

	public void ClearBullet()
	{
		// GetComponentsInChildren includes the root's own Transform at index 0, so the loop starts
		// at 1 so as not to destroy the root. Only bullets on the enemy layer are destroyed.
		var bullets = bulletRoot.GetComponentsInChildren<Transform>();
		int len = bullets.Length;
		for (int i = 1; i < len; i++) 
		{
			if(bullets[i].gameObject.layer == Define.layerEnemy)
			{
				GameObject.Destroy(bullets[i].gameObject);	
			}
		}
	}

	public void Load(uint id, object param)
	{
		Clear();
		_game.Load(id, param);
	}

	/// <summary>
	/// One shared tween handle: both CameraSnake and CameraNear kill an unfinished shake before
	/// moving the camera.
	/// </summary>
	Tweener _snakeTween;
	//广场震动
	public void CameraSnake(float time = 0.5f, float dis = 0.5f, bool hasPhone = false)
	{
		if(_snakeTween != null && !_snakeTween.isComplete)
		{
			_snakeTween.Kill();
		}
		if(hasPhone && Define.手机震动) Handheld.Vibrate();
		// Snapping back to the rest point first keeps back-to-back shakes from drifting the
		// camera. The shake then runs for time*1.5, for example 0.75 s with the default 0.5.
		fightCamera.transform.position = _cameraInitPos;
		_snakeTween = HOTween.Shake(fightCamera.transform, time*1.5f, "position", new Vector3(0, dis, 0), true, dis*1.5f, 0.001f);
	}
	
	//镜头推进
	public void CameraNear(Vector3 target, float showTime = 0.5f, float aniTime = 0.3f)
	{
		if(_snakeTween != null && !_snakeTween.isComplete)
		{
			_snakeTween.Kill();
		}
		// Only x and y follow the target; depth stays at the rest depth.
		target.z = _cameraInitPos.z;
		
		// Game time is frozen during the zoom. The tweens use TimeScaleIndependentUpdate and the
		// delays use RealRunTime, so they still advance. With aniTime 0.3 and showTime 0.5, the
		// zoom-in (size 6) ends at 0.3 s, the zoom-out to size 10 starts at 0.8 s, and timeScale
		// returns to 1 at 1.1 s.
		Time.timeScale = 0;
		HOTween.To(fightCamera.transform, aniTime, new TweenParms().Prop("position", target).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(fightCamera, aniTime, new TweenParms().Prop("orthographicSize", 6).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		DelayAction.Exec(aniTime + showTime, ()=>
		{
			HOTween.To(fightCamera.transform, aniTime, new TweenParms().Prop("position", _cameraInitPos).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			HOTween.To(fightCamera, aniTime, new TweenParms().Prop("orthographicSize", 10).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		}, RealRunTime.TIME);
		
		DelayAction.Exec(aniTime * 2  + showTime, ()=>
		{
			Time.timeScale = 1;
		}, RealRunTime.TIME);
	}
	
	/// <summary>
	/// Tweens the camera back to its rest position and size 10. This does not touch _snakeTween.
	/// </summary>
	public void RestoreCamera(float aniTime = 0.3f)
	{
		HOTween.To(fightCamera.transform, aniTime, new TweenParms().Prop("position", _cameraInitPos));
		HOTween.To(fightCamera, aniTime, new TweenParms().Prop("orthographicSize", 10));
	}
	
	public static Effect EffectOnce(string id, Vector3 pos, bool isLoop = false)
	{
		// Clamps effect depth to -5 at most: z 0 becomes -5, and z -8 is kept.
		if(pos.z > -5)
		{
			pos.z = -5;
		}
		return EffectTool.PlayOnce(id, pos, isLoop);
	}
	
	public static Effect EffectOnce(string id, Vector3 pos, Action<Effect> funFinished)
	{
		if(pos.z > -5)
		{
			pos.z = -5;
		}
		return EffectTool.PlayOnce(id, pos, funFinished);
	}

	/// <summary>
	/// Reused buffer, cleared on each FindRand call, so each call avoids allocating a new list.
	/// </summary>
	private static List<Transform> _randMonster = new List<Transform>();
	/// <summary>
	/// Collects every monster child above lowY except ignore and picks one with Maths.Rand. It
	/// returns null when none qualify. pos is not read.
	/// </summary>
	public Monster FindRand(Vector3 pos, float lowY = -100, MonsterObj ignore = null)
	{
		int len = monsterRoot.childCount;
		Vector3 childPos;
		Transform child;
		Transform ignore_Trans = ignore != null ? ignore.trans : null;
		_randMonster.Clear();
		for (int i = 0; i < len; i++) 
		{
			child = monsterRoot.GetChild(i);
			if(child == ignore_Trans) continue;
			childPos = child.position;
			if(childPos.y <= lowY) continue;
			_randMonster.Add(child);
		}
		return _randMonster.Count > 0 ? _randMonster[Maths.Rand(0, _randMonster.Count)].GetComponent<Monster>() : null;
	}
	
	/// <summary>
	/// Type 1 selects the nearest monster; any other value selects the lowest.
	/// </summary>
	public Monster Find(Vector3 pos, int type)
	{
		switch(type)
		{
			case 1:
				return FindNearest(pos);
		}
		return FindLow(pos);
	}

	public static void ForEach(bool isEnemy, Action<MonsterObj> act)
	{
		// Enemies are the children of monsterRoot. Friends are the player followed by every
		// Pedestal.
		if(isEnemy)
        {
            UnityTool.ForChild(monsterRoot, t => {
                act(t.GetComponent<MonsterObj>());
            });
        }
        else
        {
            act(Player.I());
            Pedestal.ForEach(b => { act(b); });
        }
    }

	
	/// <summary>
	/// Returns the closest friend that is alive and not at full HP, or null. Friends 10000 or more
	/// units away are never chosen.
	/// </summary>
	public MonsterObj FindCureFriend(Vector3 pos)
	{
		float distance;
		float dis = 10000f;
		MonsterObj obj = null;
		ForEach(false, m=>{
			if(m.isDied) return;
			if(m.isFullHp) return;
			
			distance = Vector3.Distance(pos, m.trans.position);
			if(distance < dis)
			{
				obj = m;
				dis = distance;
			}
		});
		return obj;
	}

	/// <summary>
	/// Fills list with on-screen monsters that have a Collider, sorted by ascending y so the lowest
	/// comes first. The list is cleared first, so the caller can reuse it.
	/// </summary>
	public void FindArray(List<Transform> list)
	{
		list.Clear();
		int len = monsterRoot.childCount;
		Transform t;
		for (int i = 0; i < len; i++) 
		{
            t = monsterRoot.GetChild(i);

            if (Define.isScreenOut(t.position)) continue;
			if(t.GetComponent<Collider>() == null) continue;
			list.Add(t);
		}
		list.Sort(delegate(Transform lft, Transform rhs) {
			return lft.position.y.CompareTo(rhs.position.y);
		});
	}
	
	/// <summary>
	/// Closest qualifying monster other than ignore; anything 10000 or more away is never picked.
	/// </summary>
	public Monster FindNearest(Vector3 pos, float lowY = -1000, MonsterObj ignore = null)
	{
		int len = monsterRoot.childCount;
		float dis = 10000;
		float distance;
		Transform t = null;
		Vector3 childPos;
		Transform child;
		Transform ignore_Trans = ignore != null ? ignore.trans : null;
		// -1000 or less means "not given" and becomes pos.y + 1: from y 2, only monsters with y
		// greater than 3 qualify.
		if(lowY <= -1000)
		{
			lowY = pos.y + 1;
		}
		for (int i = 0; i < len; i++) 
		{
			child = monsterRoot.GetChild(i);
			if(child == ignore_Trans) continue;
			childPos = child.position;
			if(childPos.y <= lowY) continue;
			distance = Vector3.Distance(pos, childPos);
			if(distance < dis)
			{
				t = child;
				dis = distance;
			}
		}
		return t != null ? t.GetComponent<Monster>() : null;
	}
	
	/// <summary>
	/// Lowest monster above lowY within 1 unit of pos.x: from x 0, a monster at x 0.8 counts and
	/// one at 1.2 does not.
	/// </summary>
	public Monster FindXLow(Vector3 pos, float lowY = -1000)
	{
		int len = monsterRoot.childCount;
		float dis = 10000;
		float y;
		Transform t = null;
		if(lowY <= -1000)
		{
			lowY = pos.y + 1;
		}

		float x = pos.x;

		for (int i = 0; i < len; i++) 
		{
			var p = monsterRoot.GetChild(i).position;
			y = p.y;
			if(y <= lowY || Mathf.Abs(p.x - x) > 1) continue;
			if(y < dis)
			{
				t = monsterRoot.GetChild(i);
				dis = y;
			}
		}
		return t != null ? t.GetComponent<Monster>() : null;
	}

    /// <summary>
    /// Lowest monster strictly above lowY (default pos.y + 1); monsters at y 10000 or higher are
    /// never chosen.
    /// </summary>
    public Monster FindLow(Vector3 pos, float lowY = -1000)
	{
		int len = monsterRoot.childCount;
		float dis = 10000;
		float y;
		Transform t = null;
		if(lowY <= -1000)
		{
			lowY = pos.y + 1;
		}
		for (int i = 0; i < len; i++) 
		{
			y = monsterRoot.GetChild(i).position.y;
            if (y <= lowY) continue;
			if(y < dis)
			{
				t = monsterRoot.GetChild(i);
				dis = y;
			}
        }
        return t != null ? t.GetComponent<Monster>() : null;
	}
}
