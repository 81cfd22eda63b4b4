/*
 * Destroys the object of the sender's Phalanx component, and fails when the sender is not a
 * GameObject with a Phalanx.
 */
using UnityEngine;
using SKY;

public class TokenPhalanxDel : Token {
	public TokenPhalanxDel() : base() {}

	public override bool Parse(ParseParam param) {
		return true;
	}
	
	public override string GetDetail(bool is_name) {
		return is_name ? "阵型怪物清除" : "无参";
	}
	
	protected override bool Ready(object sender,object e) {
		GameObject t = sender as GameObject;
		if(!t) return false;
		Phalanx node = t.GetComponent<Phalanx>();
		if(node == null) return false;
		GameObject.Destroy(node.gameObject);
		return true;
	}
}
