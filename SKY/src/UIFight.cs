using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;
using Holoville.HOTween;

// The fight's HUD: the player's counters, the stage's title, the hit flash, helps and the card root.
public class UIFight : UIBase
{
    const float TITLE_TIME = 3f;
    const float FLASH_TIME = 0.2f;
    const float HELP_TIME = 3f;

    GameObject _batteryHpRoot;
    Transform _cardRoot;
    GameObject _bossDieBox;
    GameObject _hitFlash;
    GameObject _flyHelp;
    GameObject _teamHelp;
    GameObject _bossAngle;
    GameObject _leaveUp;
    UILabel _title;
    UILabel _wave;
    Tweener _snakeTween;
    Vector3 _formPos;   // 界面的位置, 震动从这里开始

    public UIFight()
    {
        _form = NGuiForm.FindForm("Fight");
        _form.isShow = false;
        _batteryHpRoot = _form.Find("batteryHp").gameObject;
        _cardRoot = _form.Find("card");
        _bossDieBox = _form.Find("bossDieBox").gameObject;
        _hitFlash = _form.Find("hitFlash").gameObject;
        _flyHelp = _form.Find("flyHelp").gameObject;
        _teamHelp = _form.Find("teamHelp").gameObject;
        _bossAngle = _form.Find("bossAngle").gameObject;
        _leaveUp = _form.Find("leaveUp").gameObject;
        _title = _form.Find("title").GetComponent<UILabel>();
        _wave = _form.Find("wave").GetComponent<UILabel>();
        _formPos = _form.form.localPosition;

        // the counters follow the player
        Player p = Player.I();
        p.gearChangeEventHandle += () => SetNum("gear", p.gear);
        p.starChangeEventHandle += () => SetNum("expImage", p.star);
        p.hpChangeEventHandle += () => SetNum("hp", p.hp);
        p.moneyChangeEventHandle += () => SetNum(UIPrice.Kind.Money.ToString(), p.money);
        p.rmbChangeEventHandle += () => SetNum(UIPrice.Kind.RMB.ToString(), p.rmb);
    }

    public static UIFight I()
    {
        return Singleton<UIFight>.Instance;
    }

    void SetNum(string counter, int num)
    {
        UnityTool.FindChild<UILabel>(_form.Find(counter).gameObject, "num").text = num.ToString();
    }

    public GameObject batteryHpRoot { get { return _batteryHpRoot; } }
    public Transform cardRoot { get { return _cardRoot; } }
    public bool isShowBossDieBox
    {
        get { return _bossDieBox.activeSelf; }
        set { _bossDieBox.SetActive(value); }
    }

    // a new game: no cards, banners or helps left from the last one
    public void NewPlayer()
    {
        _cardRoot.gameObject.DelChilds(true);
        _title.gameObject.SetActive(false);
        _hitFlash.SetActive(false);
        _flyHelp.SetActive(false);
        _teamHelp.SetActive(false);
        _leaveUp.SetActive(false);
        isShowBossDieBox = false;
        ResetBossAngleIcon();
    }

    // shows obj for time seconds of real time
    static void ShowFor(GameObject obj, float time)
    {
        obj.SetActive(true);
        DelayAction.Exec(time, () => { obj.SetActive(false); }, RealRunTime.TIME);
    }

    public void ShowHitFlash()
    {
        ShowFor(_hitFlash, FLASH_TIME);
    }

    public void ShowFlyHelp()
    {
        ShowFor(_flyHelp, HELP_TIME);
    }

    public void ShowTeamHelp()
    {
        ShowFor(_teamHelp, HELP_TIME);
    }

    public void OnLoadTask(TableTask table)
    {
        _wave.text = GameTask.I().waveNum.ToString();
    }

    public void ResetBossAngleIcon()
    {
        _bossAngle.SetActive(false);
    }

    // the stage's banner: its wave, or the boss coming
    public void ShowTitle(int waveNum, string bossId)
    {
        _title.text = string.IsNullOrEmpty(bossId) ? "Wave " + waveNum : "Warning! Boss " + bossId;
        ShowFor(_title.gameObject, TITLE_TIME);
    }

    public void ShowWave(TableTask table, int waveNum, Action onOver)
    {
        UIFightWave.I().Show(waveNum, onOver);
    }

    // the level-up mark over a pedestal
    public void ShowLeaveUp(Transform target)
    {
        _leaveUp.transform.position = NGUITool.Pos3DTo2D(target.position);
        ShowFor(_leaveUp, 1f);
    }

    // a card won: its icon joins the card root; tapping it uses the card (使用卡牌) and the icon goes
    public void AddCard(string card)
    {
        GameObject obj = UnityTool.ClonePrefab(_form.Find("cardPrefab").gameObject, _cardRoot);
        obj.name = card;
        obj.SetActive(true);
        UIEventListener.Get(obj).onClick = delegate (GameObject b)
        {
            TokenGame.I().Parse("使用卡牌(" + card + ")").Exec(null, null, GameTask.tokenInstance);
            UnityEngine.Object.Destroy(b);
        };
    }

    // as Scene.CameraSnake: a new shake stops the running one and starts from the form's place
    public void Snake()
    {
        if (_snakeTween != null && !_snakeTween.isComplete) _snakeTween.Kill();
        _form.form.localPosition = _formPos;
        _snakeTween = HOTween.Shake(_form.form, 0.3f, "localPosition", new Vector3(0, 10f, 0), true, 10f);
    }
}
