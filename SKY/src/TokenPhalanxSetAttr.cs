/*
 * Changes one property of the sender's phalanx, chosen by the attribute name in the first
 * argument, with the rest kept as strings. The property can be the follow speed, the phalanx's own
 * scale, the shader of every monster's materials, a state added to every monster, or a uniform
 * scale for every monster.
 */
using System.Linq;
using SKY;
using UnityEngine;

public class TokenPhalanxSetAttr : SKY.Token  {
	protected string _attr;
	protected string[] _param;
	
	public TokenPhalanxSetAttr() : base() {}
	
	public override string GetDetail(bool is_name) {
		return is_name ? "设定阵型属性" : "参数:[属性名称:[跟随速度,速度],[比例,x,y,z],[透明]],[怪物比例,比例值]";
	}

	public override bool Parse(ParseParam param) {
		param.Read(ref _attr, 0);
		_param = param.ToArray(1);
		return true;
	}
	
	protected override bool Ready(object sender,object e) {
		GameObject t = sender as GameObject;
		if(!t) return false;
		Phalanx node = t.GetComponent<Phalanx>();
		if(node == null) return false;
		// An unknown attribute name changes nothing but still reports success.
		switch(_attr) {
		case "跟随速度":
			node.speedFollow = StringTool.ToFloat(_param, 0);
			break;
		case "比例":
			node.trans.localScale = new Vector3(StringTool.ToFloat(_param, 0), StringTool.ToFloat(_param, 1), StringTool.ToFloat(_param, 2));
			break;
		case "透明":
			bool isAdd = StringTool.ToBool(_param, 0);
			// A true flag switches to the additive particle shader and false to the basic toon
			// one; the shader is looked up once and shared by all materials.
			Shader shader = isAdd ? Shader.Find("Particles/Additive") : Shader.Find("Toon/Basic");
			node.ForEach((Monster m) => {
				m.gameObject.MaterialForeach((Material mat) => {
					mat.shader = shader;
				});
			});
			break;
		case "加状态":
			string stateid = StringTool.ToString(_param, 0);
			node.ForEach((Monster m) => {
				m.StateAdd(stateid, new AttrParam(m, null));
			});
			break;
		case "怪物比例":
			Vector3 scale = Vector3.one * StringTool.ToFloat(_param, 0);
			node.ForEach((Monster m) => {
				m.trans.localScale = scale;
			});
			break;
		}
		return true;
	}
}
