/*
 * Player-facing reward and scene tokens, each run through Ready with the triggering object as
 * sender and usually an AttrParam as e. Money, star and card rewards can animate the dropped
 * object toward a UI element with HOTween, applying the reward either at once or in the tween's
 * completion callback. Hp, battery pieces and the help screen act at once. The two scene-switch
 * tokens hide the player, then spawn a joystick-driven ship while tweening the fight camera.
 */
using UnityEngine;
using SKY;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

/// <summary>
/// 加钱
/// </summary>
public class TokenPlayerMoney : Token {
	/// <summary>
	/// Created in Parse and reused by every run, so each Ready overwrites its price before selling.
	/// </summary>
	private UIPrice _price;
	protected Express _num;
	protected int _showAni;

	public TokenPlayerMoney() : base() {}
	
	public override bool Parse(ParseParam param) {
		_price = new UIPrice();
		_num = AttrValue.Read(param.ToString(0));
		_price.kind = (UIPrice.Kind)param.ToInt(1, 0);
		param.Read(ref _showAni, 2, 0);
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "加钱" : UIPrice.Detail() + "[动画类型:0-无 1-钱币动画 2-场景对象飞行动画 默认:0]";
	}

	protected override bool Ready(object sender,object e) {
		AttrParam param = e as AttrParam;
		GameObject t = sender as GameObject;
		_price.price = (int)AttrValue.Calc(_num);
		// A positive level in the parameter replaces the computed amount: a formula giving 5 with
		// level 20 adds 20.
		if(param != null && param.level > 0) _price.price = param.level;
		if(t) {
			UIBase ui = null;
			Vector3 pos = NGUITool.Pos3DTo2D(t.transform.position);
			// 0 shows no animation and 1 passes the fight UI to Sell. 2 flies the sender to the
			// matching UI target and destroys it when the tween ends. Other values behave like 0.
			switch(_showAni) {
			case 0:
				break;
			case 1:
				ui = UIFight.I();
				break;
			case 2:
				Transform uiT = _price.FindUITarget(UIFight.I());
				if(uiT != null) {
					HOTween.To(t.transform,0.3f,
						new TweenParms().Prop("position",Define.Pos2DTo3D(uiT.position,Camera.main,UICamera.mainCamera)).
						Ease(EaseType.EaseOutSine).
						OnComplete(()=>{
							GameObject.Destroy(t);
						})
					);
				}
				break;
			}
			_price.Sell(pos,ui);
		} else {
			_price.Sell(Vector3.zero,null);
		}
		// For money and RMB the amount is also added to this wave's totals and the player's change
		// handler is raised; other kinds only go through Sell.
		switch(_price.kind) {
		case UIPrice.Kind.Money:
			UIFightWave.I().waveItem.money += _price.price;
			Player.I().moneyChangeEventHandle();
			break;
		case UIPrice.Kind.RMB:
			UIFightWave.I().waveItem.rmb += _price.price;
			Player.I().rmbChangeEventHandle();
			break;
		}
		return true;
	}
}

/// <summary>
/// 加幸运星
/// </summary>
public class TokenPlayerStar : Token {
	private int _value;
	private Transform _expImage;
	
	public TokenPlayerStar() : base() {}
	
	public override bool Parse(ParseParam param) {
		param.Read(ref _value, 0, 0);
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "加幸运星" : "参数:幸运星";
	}

	protected override bool Ready(object sender,object e) {
		GameObject t = sender as GameObject;
		Vector3 pos = NGUITool.Pos3DTo2D(t.transform.position, Camera.main, UICamera.currentCamera);
		// The target is found once and cached for later runs.
		if(!_expImage) _expImage = UnityTool.Find(UIFight.I().formTrans, "expImage");
		// A copy of the sender does the flying on the NGUI layer, so this token does not destroy
		// the original.
		GameObject ani = UnityTool.ClonePrefab(t, NGuiForm.aniRoot, pos, Vector3.one * 50);
		ani.transform.localEulerAngles = new Vector3(0, 0, 0);
		ani.SetLayer(Define.layerNGUI);
		ani.transform.position = pos;
		HOTween.To(ani.transform,0.3f,
			new TweenParms().Prop("position",_expImage.transform.position).
			Ease(EaseType.EaseOutSine).
			OnComplete(()=>{
				// Stars are granted only when the flight ends; when more than one is given and the
				// fight UI is shown, the skill panel check runs once per star.
				Player.I().star += _value;
				if(_value > 1 && UIFight.I().isShow) {
					for(int i=0;i<_value;i++) UISkill.I().Check();
				}
				GameObject.Destroy(ani);
			})
		);
		return true;
	}
}

/// <summary>
/// 加血
/// </summary>
public class TokenPlayerHp : Token {
	private int _value;
	
	public TokenPlayerHp() : base() {}
	
	public override bool Parse(ParseParam param) {
		param.Read(ref _value, 0, 0);
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "加血" : "参数:血数量";
	}

	protected override bool Ready(object sender,object e) {
		// The value is added as is, so a negative parameter subtracts.
		Player.I().hp += _value;
		return true;
	}
}

/// <summary>
/// 加卡牌
/// </summary>
public class TokenPlayerCard : Token {	
	public TokenPlayerCard() : base() {}
	
	public override bool Parse(ParseParam param) { return true; }

	public override string GetDetail(bool is_name) {
		return is_name ? "加卡牌" : "无参";
	}

	protected override bool Ready(object sender,object e) {
		AttrParam param = e as AttrParam;
		if(param == null) return false;
		Item item = param.self as Item;
		// Only items with a card id reward anything, and the card is added when the copy reaches
		// the card area.
		if(item == null || string.IsNullOrEmpty(item.card)) return false;
		GameObject t = sender as GameObject;
		Vector3 pos = NGUITool.Pos3DTo2D(t.transform.position, Camera.main, UICamera.currentCamera);
		GameObject ani = UnityTool.ClonePrefab(t, NGuiForm.aniRoot, pos, Vector3.one * 50);
		ani.transform.localEulerAngles = new Vector3(0, 0, 0);
		ani.SetLayer(Define.layerNGUI);
		ani.transform.position = pos;
		HOTween.To(ani.transform,0.3f,
			new TweenParms().Prop("position",UIFight.I().cardRoot.transform.position).
			Ease(EaseType.EaseOutSine).
			OnComplete(()=>{
				UIFight.I().AddCard(item.card);
				GameObject.Destroy(ani);
			})
		);
		return true;
	}
}

/// <summary>
/// 加炮塔碎片
/// </summary>
public class TokenPlayerAddBattery : Token {	
	public TokenPlayerAddBattery() : base() {}
	
	public override bool Parse(ParseParam param) { return true; }
	
	public override string GetDetail(bool is_name) {
		return is_name ? "加炮塔碎片" : "无参";
	}
	
	protected override bool Ready(object sender,object e) {
		AttrParam param = e as AttrParam;
		if(param == null) return false;
		Item item = param.self as Item;
		if(item == null || item.batteryTable == null) return false;
		// One piece of the item's battery is counted both for this wave and in the saved player
		// data.
		UIFightWave.I().waveItem.AddBattery(item.batteryTable.id, 1);
		UISave.I().player.AddBattery(item.batteryTable.id, 1);
		return true;
	}
}

/// <summary>
/// 加临时炮塔
/// </summary>
public class TokenPlayerBattery : Token {	
	public TokenPlayerBattery() : base() {}
	
	public override bool Parse(ParseParam param) { return true; }
	
	public override string GetDetail(bool is_name) {
		return is_name ? "加临时炮塔" : "无参";
	}
	
	protected override bool Ready(object sender,object e) {
		AttrParam param = e as AttrParam;
		if(param == null) return false;
		Item item = param.self as Item;
		// Only checks that the item has a battery table; nothing is added.
		if(item == null || item.batteryTable == null) return false;
		return true;
	}
}

/// <summary>
/// 显示操作帮助界面
/// </summary>
public class TokenPlayeShowHandleHelp : Token {	
	public TokenPlayeShowHandleHelp() : base() {}
	
	public override bool Parse(ParseParam param) {
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "显示操作帮助界面" : "无参";
	}

	protected override bool Ready(object sender,object e) {
		UIFight.I().ShowTeamHelp();
		return true;
	}
}

/// <summary>
/// 场景切换主角
/// </summary>
public class TokenSceneSwitchPlay : Token {
	
	public TokenSceneSwitchPlay() : base() {}
	
	public override bool Parse(ParseParam param) {
		return true;
	}
	
	public override string GetDetail(bool is_name) {
		return is_name ? "场景切换主角" : "无参";
	}
	
	protected override bool Ready(object sender,object e) {
		// Only hides the player and reports success.
		Player.I().SetShow(false);
		return true;
	}
}

/// <summary>
/// 场景切换加载
/// </summary>
public class TokenSceneSwitchLoad : Token {
	
	public TokenSceneSwitchLoad() : base() {}
	
	public override bool Parse(ParseParam param) {
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "场景切换加载" : "无参";
	}

	protected override bool Ready(object sender,object e) {
		// Spawns the ship below the view, gives it joystick control, moves it to y -6 at speed 5,
		// sets its power to 10 and tweens the camera's orthographic size to 16 over half a second.
		Monster m = TableMonster.Create("主角飞船", new Vector3(0,-15,0), false);
		m.SwitchAction(new ActionMoveJoystick(),true);
		m.SwitchAction(new ActionMoveTarget(m,new Vector3(0,-6,0), 5));
		m.attr.set(Attr.POWER, 10);
		HOTween.To(Scene.fightCamera,0.5f,new TweenParms().Prop("orthographicSize",16));
		return true;
	}
}
