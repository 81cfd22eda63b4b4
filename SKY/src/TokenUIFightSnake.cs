/*
 * A parameterless token, registered under "UI", that always parses and on Ready calls
 * UIFight.I().Snake(), returning true.
 */
using SKY;
using UnityEngine;

public class TokenUIFightSnake : Token
{
    public TokenUIFightSnake()
    {
    }

    public override bool Parse(ParseParam param)
    {
        return true;
    }

    public override string GetDetail(bool is_name)
    {
        return is_name ? "战斗界面震动" : "无参";
    }

    protected override bool Ready(object sender, object e)
    {
        UIFight.I().Snake();
        return true;
    }
}
