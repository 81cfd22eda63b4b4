/*
 * Drives the main-menu 3D scene. Awake publishes the single instance and grabs the camera
 * Animation. Start shows the best wave through ShowWave3D and lights up battery slots for the
 * player's selected batteries. isShow swaps between this scene and the fight camera. PlayPose
 * plays camera poses forward or in reverse, and returns to idle after reversing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneMain : MonoBehaviour
{
	private static SceneMain _inst;
	/// <summary>
	/// Row n lists the slots to light when n batteries are selected: 3 lights slots 0, 2 and 4.
	/// </summary>
	static int[][] BATTERY= { new int[]{},
							 new int[]{0},
							 new int[]{0,3},
							 new int[]{0,2,4},
							 new int[]{0,1,2,3},
							 new int[]{0,1,2,3,4},
							 new int[]{0,1,2,3,4,5} };
	
	public enum Pose
	{
		Hero,
		Shop,
		Enter,
	}
	
	static string[] _poseName = new string[]{"hero","shop","enter"};
	
	public static SceneMain I()
	{
		return _inst;
	}
	
	public Camera mainCamera;
	
	void Awake()
	{
		_inst = this;
		_obj = gameObject;
		if(mainCamera)
		{
			_ani = mainCamera.GetComponent<Animation>();
		}
	}
	Animation _ani;
	GameObject _obj;
	public GameObject[] 六个炮塔;
	public GameObject 新炮塔标志;
	void Start()
	{
		ShowWave3D sw = gameObject.GetComponent<ShowWave3D>();
		if(sw != null) sw.SetWave(UISave.I().player.maxWave);
		OnBatteryRefresh();
	}

	public void OnBatteryRefresh()
	{
		for (int i = 0; i < 六个炮塔.Length; i++) 
		{
			六个炮塔[i].transform.parent.gameObject.SetActive(false);
		}
		var ls = UISave.I().player.GetSelectBattery();
		var idxs = BATTERY[ls.Count];
		for (int i = 0; i < idxs.Length; i++) 
		{
			六个炮塔[idxs[i]].transform.parent.gameObject.SetActive(true);
			六个炮塔[idxs[i]].GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>(SKY.TableRecordTemplate<TableBattery, string>.GetDefault(ls[i].name).iconBig);
		}
	}
	
	public bool isShow
	{
		get
		{
			return _obj.activeSelf;
		}
		set
		{
			// Setting the same value does nothing. Otherwise Start is rerun to refresh the wave
			// and batteries, and the fight camera is given the opposite state.
			if(_obj.activeSelf == value) return;
			_obj.SetActive(value);
			this.Start();
			Scene.fightCamera.gameObject.SetActive(!value);
			if(新炮塔标志)
				新炮塔标志.SetActive( UISave.I().hasNewBattery() );
		}
	}
	
	
	
	public void PlayIdle()
	{
		_ani.Play("idle", PlayMode.StopAll);
		RefreshNewBattery();
	}
	
	public void RefreshNewBattery()
	{
		if(新炮塔标志) 新炮塔标志.SetActive( UISave.I().hasNewBattery() );
	}
	
	/// <summary>
	/// Showing plays the pose forward from 0. Hiding plays it backward from its end and queues
	/// PlayIdle for length + 0.3 s later. Earlier coroutines are stopped so that a stale idle can't
	/// fire. It returns the clip length, or 0 if there is no Animation or clip.
	/// </summary>
	public float PlayPose(Pose pose, bool isShow)
	{
		if(!_ani) return 0;
		if(isShow)
		{
			UIMain.I().Hide();
		}
		else
		{
			UIMain.I().Show(false);
		}
		var name = _poseName[(int)pose];
		var state = _ani[name];
		if(state)
		{
			state.wrapMode = WrapMode.Once;
			if(isShow)
			{
				state.time = 0;
				state.speed = 1;
			}
			else
			{
				state.time = state.length;
				state.speed = -1;
			}
			_ani.Play(name);
			StopAllCoroutines();
			if(!isShow)
			{
				StartCoroutine( _PlayIdle(state.length) );
			}
			return state.length;
		}
		return 0;
	}
	
	System.Collections.IEnumerator _PlayIdle(float time)
	{
		yield return new WaitForSeconds(time + 0.3f);
		PlayIdle();
	}

}
