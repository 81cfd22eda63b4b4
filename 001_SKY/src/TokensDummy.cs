using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenCreateChild : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建子怪" : "参数:怪物ID,挂点名称"; }
}

public class TokenChildFire : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子怪开火" : "参数:挂点名称"; }
}

public class TokenChildDummyEffect : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "子怪特效" : "参数:挂点名称,特效ID"; }
}

public class TokenCreateHitPart : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建受击部位" : "参数:部位名称,血量"; }
}
