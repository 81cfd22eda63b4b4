/*
 * Destroys the sender's phalanx once none of its monster slots holds a live monster, and fails
 * when the sender has no Phalanx.
 */
using UnityEngine;
using SKY;

public class TokenPhalanxCheckOver : Token {
	public TokenPhalanxCheckOver() : base() {}

	public override bool Parse(ParseParam param) {
		return true;
	}

	public override string GetDetail(bool is_name) {
		return is_name ? "阵型无怪时删除" : "无参";
	}

	protected override bool Ready(object sender,object e) {
		GameObject t = sender as GameObject;
		if(!t) return false;
		Phalanx node = t.GetComponent<Phalanx>();
		if(node == null) return false;
		int len = node.monsterCount;
		for(int i=0;i<len;i++) {
			if(node.GetMonster(i)) return true;
		}
		GameObject.Destroy(node.gameObject);
		return true;
	}
}
