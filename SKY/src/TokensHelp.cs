/*
 * Runs the tutorial level as a chain of timed tokens, each a step that must end before the level
 * moves on. TokenFightHelpBase does the shared setup in Ready: it makes allies invulnerable, shows
 * or hides the boss and puts up the guide text. Steps whose isWait is false pause the game and end
 * through the black screen's callback, and Clear then lifts the pause. Steps whose isWait is true
 * keep the game running and end from Update once isDone turns true. Subclasses only override these
 * flags and add their own setup or cleanup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// 新手关(任务0)的顺序指令: 每步等到玩家做完才结束, 关卡再执行下一步
public class TokenFightHelpBase : SKY.TokenTime
{
    /// <summary>
    /// Guide text read from parameter 0; when it is empty, no screen text is shown.
    /// </summary>
    protected string _text;

    public override string GetDetail(bool is_name) { return is_name ? "战斗引导" : "参数:引导文字"; }

    public override bool Parse(ParseParam param)
    {
        param.Read(ref _text, 0);
        return true;
    }

    // 显示引导文字, 游戏暂停到玩家点击黑屏; 新手关里玩家和炮塔不受伤, BOSS到对话时才出场
    protected override bool Ready(object sender, object e)
    {
        Monster.友军无敌 = true;
        if (GameTask.boss) GameTask.boss.gameObject.SetActive(isBossShow);
        if (!string.IsNullOrEmpty(_text)) UIText.I().ScreenText(_text);
        // PopSelf is handed to the black screen, so this step ends when that screen calls back
        // rather than from Update.
        if (!isWait)
        {
            GameTask.isPause = true;
            UIBlack.I().Show(PopSelf);
        }
        return true;
    }

    protected override void Clear()
    {
        // Waiting steps never paused the game or showed the black screen, so there is nothing to
        // undo.
        if (isWait) return;
        GameTask.isPause = false;
        UIBlack.I().Hide();
    }

    // 等待玩家操作的步骤
    protected virtual bool isWait { get { return false; } }
    protected virtual bool isDone { get { return false; } }
    protected virtual bool isBossShow { get { return false; } }

    protected override void Update()
    {
        if (isWait && isDone) PopSelf();
    }
}

public class TokenFightHelpEnter : TokenFightHelpBase
{
    public override string GetDetail(bool is_name) { return is_name ? "引导进入战斗" : "无参"; }

    // 开始射击, 进入战斗
    protected override bool Ready(object sender, object e)
    {
        GameTask.allowFire = true;
        return base.Ready(sender, e);
    }

    protected override bool isWait { get { return true; } }
    /// <summary>
    /// Always done, so this step ends on its first Update, right after firing is allowed.
    /// </summary>
    protected override bool isDone { get { return true; } }
}

public class TokenFightHelpClickBox : TokenFightHelpBase
{
    bool _hasItem;

    public override string GetDetail(bool is_name) { return is_name ? "引导点击宝箱" : "无参"; }

    // 场上掉落了物品, 又都被点掉时结束
    protected override bool isWait { get { return true; } }
    /// <summary>
    /// _hasItem latches once any item is on the field, so the step cannot end before a drop
    /// appears; it ends when the count then falls back to 0.
    /// </summary>
    protected override bool isDone { get { _hasItem |= Scene.itemRoot.childCount > 0; return _hasItem && Scene.itemRoot.childCount == 0; } }
}

public class TokenFightHelpBattery : TokenFightHelpBase
{
    Pedestal _pedestal;

    public override string GetDetail(bool is_name) { return is_name ? "引导炮塔" : "无参"; }

    // 这一步只允许在第一个空炮座建造, 炮塔建好立起来(建造动画完)时结束
    protected override bool Ready(object sender, object e)
    {
        _pedestal = Pedestal.FindPedestal(Pedestal.Style.Battery, true, false);
        // With no matching pedestal, Ready returns false before either build flag is set.
        if (_pedestal == null) return false;
        Pedestal.helpMakeBatter = true;
        _pedestal.helpMakeBatterAlone = true;
        return base.Ready(sender, e);
    }

    protected override void Clear()
    {
        Pedestal.helpMakeBatter = false;
        // The base Clear is not needed here: with isWait true it would return at once.
        _pedestal.helpMakeBatterAlone = false;
    }

    protected override bool isWait { get { return true; } }
    protected override bool isDone { get { return _pedestal.battery != null && _pedestal.battery.enabled; } }
}

public class TokenFightHelpBoss : TokenFightHelpBase
{
    public override string GetDetail(bool is_name) { return is_name ? "引导BOSS" : "无参"; }

    // 镜头推向BOSS; 最后一步一直运行, BOSS死了关卡结束, 玩家和炮塔又会受伤
    protected override bool Ready(object sender, object e)
    {
        if (GameTask.boss) Scene.I().CameraNear(GameTask.boss.trans.position);
        return base.Ready(sender, e);
    }

    protected override void Clear()
    {
        Monster.友军无敌 = false;
    }

    /// <summary>
    /// isDone stays false, so Update never ends this step; only its Clear turns invulnerability off
    /// again.
    /// </summary>
    protected override bool isWait { get { return true; } }
    protected override bool isBossShow { get { return true; } }
}

public class TokenFightHelpDelBattery : TokenFightHelpBase
{
    public override string GetDetail(bool is_name) { return is_name ? "引导删除炮塔" : "参数:引导文字"; }

    // 新手关点不开建好的炮座: 这一步替玩家卖掉建好的炮塔, 显示引导文字, 玩家点击黑屏后继续
    protected override bool Ready(object sender, object e)
    {
        Pedestal p = Pedestal.FindPedestal(Pedestal.Style.Battery, false, false);
        if (p != null) p.Sell();
        return base.Ready(sender, e);
    }
}

public class TokenFightHelpBossTalk : TokenFightHelpBase
{
    public override string GetDetail(bool is_name) { return is_name ? "引导BOSS对话" : "参数:对话文字"; }

    // BOSS出场说话: 同引导文字, 点击后继续
    protected override bool isBossShow { get { return true; } }
}
