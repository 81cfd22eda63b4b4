using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenHitBack : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "击退" : "参数:距离,时间"; }
}

public class TokenHitDizzy : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "击晕" : "参数:眩晕时间"; }
}

public class TokenHitScript : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "击中脚本" : "参数:脚本"; }
}

public class TokenHitScale : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "击中缩放" : "参数:比例,时间"; }
}
