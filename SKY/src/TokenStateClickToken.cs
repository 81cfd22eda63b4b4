/*
 * Handles a click on a state: it shortens the sender State by the configured time, or ends it when
 * the time is zero or less, then plays an optional effect at the pointer and the click sound.
 */
using UnityEngine;
using SKY;

public class TokenStateClickToken : Token {
	protected float _time;
	protected string _effect;
	protected string _sound;

	public TokenStateClickToken() : base() {}

	public override bool Parse(ParseParam param) {
		param.Read(ref _time, 0, 0);
		param.Read(ref _effect, 1);
		param.Read(ref _sound, 2);
		return true;
	}
	
	public override string GetDetail(bool is_name) {
		return is_name ? "状态点击" : "参数:[减少状态时间,为0时直接终止状态],点击特效,点击音效";
	}
	
	protected override bool Ready(object sender,object e) {
		State s = sender as State;
		if(s == null) return false;
		if(_time <= 0) {
			s.PopSelf();
		} else {
			s.ReduceTime(_time);
		}
		if(!string.IsNullOrEmpty(_effect)) {
			Vector3 pos = Scene.fightCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = -10;
			EffectTool.PlayOnce(_effect, pos, false, null);
		}
		Sound.I().PlaySound(_sound, null);
		return true;
	}
}
