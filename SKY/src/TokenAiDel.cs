using UnityEngine;
using SKY;

public class TokenAiDel : Token {
	public TokenAiDel() : base() {}

	public override bool Parse(ParseParam param) {
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "脚本结束" : "无参";
	}

	protected override bool Ready(object sender,object e) {
		// a stage's script sends its object, an AI script's step the object itself
		GameObject t = sender is MonsterObj ? ((MonsterObj)sender).gameObject : sender as GameObject;
		if(!t) return false;
		TokenAi ai = t.GetComponent<TokenAi>();
		if(ai == null) return false;
		// Clearing aiScript ends the script held by this TokenAi. Returns false if the sender has
		// none.
		ai.aiScript = null;
		return true;
	}
}
