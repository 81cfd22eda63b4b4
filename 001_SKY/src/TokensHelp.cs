using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenFightHelpBase : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "战斗引导" : "参数:引导文字"; }
}

public class TokenFightHelpEnter : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "引导进入战斗" : "无参"; }
}

public class TokenFightHelpClickBox : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "引导点击宝箱" : "无参"; }
}

public class TokenFightHelpBattery : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "引导炮塔" : "无参"; }
}

public class TokenFightHelpBoss : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "引导BOSS" : "无参"; }
}

public class TokenFightHelpDelBattery : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "引导删除炮塔" : "无参"; }
}

public class TokenFightHelpBossTalk : SKY.Token
{
    public override string GetDetail(bool is_name) { return is_name ? "引导BOSS对话" : "参数:对话文字"; }
}
