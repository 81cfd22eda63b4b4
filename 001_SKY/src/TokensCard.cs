using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenCreateFriend : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建友军" : "参数:友军怪物,数量,持续时间"; }
}

public class TokenCreateAir : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "创建空中支援" : "参数:飞机怪物,持续时间"; }
}

public class TokenZoomOutDel : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "缩小消灭" : "参数:缩小时间"; }
}

public class TokenTogether : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "怪物聚集" : "参数:聚集时间,聚集位置x,y"; }
}
