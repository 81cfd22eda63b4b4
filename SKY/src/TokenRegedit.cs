/*
 * Registers the game's token, action and AI handler types with TokenGame, each under a category
 * string. RegeditGame builds one new instance of each type and hands it to a static helper. Each
 * helper forwards to TokenGame.I().Regedit with its own fixed category, while the generic Regedit
 * takes the category from its caller. The code here only fills TokenGame's registry. Elsewhere,
 * UIDelayToken turns keyword strings into tokens through TokenGame.I().Parse, and
 * TokenUIFightSnake is one of the types registered below.
 */
using SKY;
using UnityEngine;

public class TokenRegedit
{

    #region 辅助方法
    /// <summary>
    /// Each helper returns whatever TokenGame.I().Regedit returns for the token and its category
    /// string; the helpers differ only in that string.
    /// </summary>
    static bool RegeditTaskCreate(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "关卡创建");
    }

    /// <summary>
    /// Passes the same category string as RegeditPhalanx, so a token sent through either helper is
    /// filed under one category.
    /// </summary>
    static bool RegeditTeam(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "阵形");
    }

    static bool RegeditPlayer(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "主角");
    }

    static bool RegeditGame(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "游戏");
    }

    static bool RegeditObj(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "对象");
    }

    static bool RegeditBulletAction(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "子弹轨迹");
    }
    static bool RegeditBullet(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "子弹");
    }

    static bool RegeditDrop(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "掉落");
    }

    /// <summary>
    /// RegeditGame registers its guide tokens through the generic Regedit with this same literal,
    /// which makes the same call as this helper.
    /// </summary>
    static bool RegeditHelp(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "新手引导");
    }

    static bool RegeditCard(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "卡");
    }

    static bool RegeditAction(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "动作");
    }

    static bool RegeditHit(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "击中");
    }

    static bool RegeditAI(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "AI");
    }

    static bool RegeditSceneSwitch(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "场景切换");
    }

    static bool RegeditPhalanx(TokenBase data)
    {
        return TokenGame.I().Regedit(data, "阵形");
    }

    /// <summary>
    /// Generic form for categories with no dedicated helper; RegeditGame uses it for the "dummy怪",
    /// "UI", "状态点击" and "新手引导" strings.
    /// </summary>
    static bool Regedit(TokenBase data, string type)
    {
        return TokenGame.I().Regedit(data, type);
    }
    #endregion

    #region 总方法
    /// <summary>
    /// Makes all registrations in one pass, with a fresh instance for each type, grouped by
    /// category. Every returned bool is discarded. Calling it again repeats the same calls with new
    /// instances, and TokenGame alone decides what a repeated registration does.
    /// </summary>
    public static void RegeditGame()
    {
        //卡
        RegeditCard(new TokenCreateFriend());
        RegeditCard(new TokenCreateAir());
        RegeditCard(new TokenZoomOutDel());
        RegeditCard(new TokenTogether());

        //AI
        RegeditAI(new ActionFreeCure());
        RegeditAI(new ActionFreeAttack());
        // ActionFreeCure, ActionFreeAttack, ActionBatteryUp and ActionNoFire are filed under the
        // AI category here, not under the action one: the category comes from the helper called,
        // not from the class name.
        RegeditAI(new TokenAiDel());
        RegeditAI(new ActionBatteryUp());
        RegeditAI(new ActionNoFire());

        //动作击中
        RegeditHit(new TokenHitBack());
        RegeditHit(new TokenHitDizzy());
        RegeditHit(new TokenHitScript());
        RegeditHit(new TokenHitScale());

        //场景切换
        RegeditSceneSwitch(new TokenSceneSwitchPlay());
        RegeditSceneSwitch(new TokenSceneSwitchLoad());

        //关卡创建
        RegeditTaskCreate(new TokenTaskCreateMonster());
        // TokenTaskCreatePhalanx and TokenTaskCreateTeam go under level creation, not under the
        // formation category, because RegeditTaskCreate is the helper used.
        RegeditTaskCreate(new TokenTaskCreatePhalanx());
        RegeditTaskCreate(new TokenTaskCreateTeam());

        //阵型
        RegeditPhalanx(new TokenPhalanxCreate());
        RegeditPhalanx(new TokenPhalanxMove());
        RegeditPhalanx(new TokenPhalanxRandTarget());
        RegeditPhalanx(new TokenBossEnterPhalanx());
        RegeditPhalanx(new TokenPhalanxSetAttr());

        RegeditPhalanx(new TokenPhalanxRandom());
        RegeditPhalanx(new TokenPhalanxChangeAI());
        RegeditPhalanx(new TokenPhalanxWaitMonsterIdle());
        RegeditPhalanx(new TokenPhalanxDel());

        RegeditPhalanx(new TokenBossOutPhalanx());
        RegeditPhalanx(new TokenPhalanxCheckOver());
        RegeditPhalanx(new TokenBossHPShare());
        RegeditPhalanx(new TokenAlwaySpeed());

        //掉落
        RegeditDrop(new TokenDropTaskDie());
        RegeditDrop(new TokenDropTaskTime());
        RegeditDrop(new TokenDropBoxMonster());
        RegeditDrop(new TokenDropBoxItem());
        RegeditDrop(new TokenDropCard());

        //对象
        RegeditObj(new TokenAniRotate());
        RegeditObj(new TokenAniRotateTarget());
        RegeditObj(new TokenCamerQuake());
        RegeditObj(new TokenTaskSplitMonster());
        RegeditObj(new TokenDrop());
        RegeditObj(new TokenPlayAnimation());
        RegeditObj(new TokenWeaponAttack());
        RegeditObj(new TokenAbsorbGold());
        RegeditObj(new TokenExpelState());
        RegeditObj(new TokenCamerNear());

        RegeditObj(new TokenStateCheck());
        RegeditObj(new TokenSetAi());

        RegeditObj(new TokenChangeModel());

        RegeditObj(new TokenFlashPos());
        RegeditObj(new TokenColliderDie());

        RegeditObj(new TokenBullet());
        RegeditObj(new TokenAddHp());

        RegeditObj(new TokenShowBossHp());

        RegeditObj(new TokenBatteryNoFire());

        RegeditObj(new TokenBatteryNoHarm());
        RegeditObj(new TokenExecScrip());

        RegeditObj(new TokenBatteryEffect());
        RegeditObj(new TokenFireLoop());

        //dummy怪
        Regedit(new TokenCreateChild(), "dummy怪");
        // These four calls and the UI call below pass the category literal at the call site
        // instead of going through a named helper.
        Regedit(new TokenChildFire(), "dummy怪");
        Regedit(new TokenChildDummyEffect(), "dummy怪");
        Regedit(new TokenCreateHitPart(), "dummy怪");

        //UI
        Regedit(new TokenUIFightSnake(), "UI");

        //AI
        RegeditAI(new TokenAiFlash());
        // A second AI block, using the same category string as the AI block near the top of this
        // method, so both groups share one category.
        RegeditAI(new TokenAiMoveFree());
        RegeditAI(new TokenAiMoveFall());
        RegeditAI(new TokenAiFollowBoss());

        RegeditAI(new TokenAiCure());
        RegeditAI(new TokenAiAddGear());

        //行为
        RegeditAction(new ActionMovePath());
        RegeditAction(new ActionMovePathFlash());
        RegeditAction(new ActionMovePoint());
        RegeditAction(new ActionMoveRandTarget());
        RegeditAction(new ActionMoveRandWay());
        RegeditAction(new ActionMoveLevel());
        RegeditAction(new ActionMoveRandWayShuffle());
        RegeditAction(new ActionPose());
        RegeditAction(new ActionTeamScript());
        RegeditAction(new ActionTeam());
        RegeditAction(new ActionCreateMonster());
        RegeditAction(new ActionDizzy());
        RegeditAction(new ActionPoseReady());
        RegeditAction(new ActionFireCountDown());
        RegeditAction(new ActionPoseWaitTeam());
        RegeditAction(new ActionPoseWaitMonster());
        RegeditAction(new ActionFire());
        RegeditAction(new ActionCallMonster());
        RegeditAction(new ActionFireWay());
        RegeditAction(new ActionMoveRebound());
        RegeditAction(new ActionFollowPlayer());


        //游戏
        RegeditGame(new TokenRangeState());
        // TokenCreateMonster here is a separate class from ActionCreateMonster and
        // TokenTaskCreateMonster, and each of the three is filed in its own category.
        RegeditGame(new TokenBomb());
        RegeditGame(new TokenBlackHole());
        RegeditGame(new TokenAllState());
        RegeditGame(new TokenAllHP());
        RegeditGame(new TokenBatteryStar());
        RegeditGame(new TokenCreateTeamRandTarget());
        RegeditGame(new TokenCreateBowTeam());


        RegeditGame(new TokenCreateTeamScript());
        RegeditGame(new TokenCreateMonster());
        RegeditGame(new TokenCreatePhalanxRandTarget());
        RegeditGame(new TokenBossAction());
        RegeditGame(new TokenBossExec());

        RegeditGame(new TokenBossTimeScript());

        RegeditGame(new TokenCreateRandDropTeam());
        RegeditGame(new TokenUseCard());

        RegeditGame(new TokenBossActionScript());
        RegeditGame(new TokenBossFallMonster());
        RegeditGame(new TokenDelMonster());
        RegeditGame(new TokenDelPhalanx());
        RegeditGame(new TokenDropFunc());
        RegeditGame(new TokenAiSleep());


        //主角
        RegeditPlayer(new TokenPlayerMoney());
        RegeditPlayer(new TokenPlayerHp());
        RegeditPlayer(new TokenPlayerStar());
        RegeditPlayer(new TokenPlayerCard());
        RegeditPlayer(new TokenPlayerAddBattery());
        RegeditPlayer(new TokenPlayerBattery());
        RegeditPlayer(new TokenPlayeShowHandleHelp());

        //子弹
        RegeditBullet(new TokenBulletSplit());
        // TokenLaserScale and TokenBatterHide are filed with the bullet tokens because
        // RegeditBullet is the helper called for them.
        RegeditBullet(new TokenBulletBomb());
        RegeditBullet(new TokenBulletBombRect());
        RegeditBullet(new TokenBulletAddState());
        RegeditBullet(new TokenBulletAreaState());
        RegeditBullet(new TokenBulletScale());
        RegeditBullet(new TokenBulletDelayHarm());
        RegeditBullet(new TokenBulletOverFlyHome());
        RegeditBullet(new TokenBulletAtkModelShow());
        RegeditBullet(new TokenLaserScale());
        RegeditBullet(new TokenBatterHide());

        RegeditBullet(new TokenBulletLightning());

        //状态点击
        Regedit(new TokenStateClickToken(), "状态点击");

        //新手引导
        Regedit(new TokenFightHelpBase(), "新手引导");
        Regedit(new TokenFightHelpEnter(), "新手引导");
        Regedit(new TokenFightHelpClickBox(), "新手引导");
        Regedit(new TokenFightHelpBattery(), "新手引导");
        Regedit(new TokenFightHelpBoss(), "新手引导");
        Regedit(new TokenFightHelpDelBattery(), "新手引导");
        Regedit(new TokenFightHelpBossTalk(), "新手引导");

    }

    #endregion
}
