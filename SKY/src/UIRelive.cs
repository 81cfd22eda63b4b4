/*
 * Offers a revive on a paused screen with a five-step countdown. When the countdown runs out, or
 * no revives are left, it hides and opens the report. Each revive, paid in diamonds or granted by
 * an ad, moves the shared static index on to the next price from config. StartGame resets that
 * index, and Show reads it to price the offer or go straight to the report. Update runs on every
 * UpdateEvent and steps the countdown once per second of wall-clock time.
 */
using System;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using SKY;

public class UIRelive : UIBase
{
    /// <summary>
    /// Static, so it counts revives across panel instances until StartGame resets it.
    /// </summary>
    static int _relive_index = 0;


    #region UI 与 更新
    int _num;       // 变化的数字
    DateTime _time;
    /// <summary>
    /// Set on the first diamond click of a showing, before the balance check, so later clicks do
    /// nothing until Show clears it.
    /// </summary>
    bool _isRelive; // 已结复活了吧
    /// <summary>
    /// Diamond price for each revive, in order. With the default list the first revive costs 150
    /// and the third 500, and there are three revives in all.
    /// </summary>
    int[] _relive_diamond = Config.I().Read("player", "drop_diamond", "150,300,500").ToArrayInt(',');

    UILabel _reliveLabel;
    UILabel _lblRemaining; // 复活次数剩余
    UILabel _lblDiamond; // 玩家持有多少个钻石
    GameObject _reliveGrey; // 因钻石不足屏蔽按钮

    GameObject _reliveAds;

    public UIRelive()
    {
        Init();
    }

    public static UIRelive I()
    {
        return SKY.Singleton<UIRelive>.Instance;
    }
    // 强行关闭
    public override void Hide()
    {
        if (_form != null)
        {
            RPGApp.UpdateEvent -= Update;
            UnityEngine.Object.Destroy(_form.form.gameObject);
            _form = null;
        }
    }

    public static void StartGame()
    {
        _relive_index = 0;

    }

    void Init()
    {
        if (_form != null) return;
        _form = NGuiForm.FindForm("Relive");
        RPGApp.UpdateEvent += Update;
        
        _form.isShow = false;
        _reliveLabel = _form.Find("reliveLabel").GetComponent<UILabel>();
        _lblRemaining = _form.Find("lblRemaining").GetComponent<UILabel>();
        _lblDiamond = _form.Find("lblDiamond").GetComponent<UILabel>();
        _reliveGrey = _form.Find("relive_grey").gameObject;

        UIButton btnRelive = _form.Find("btnRelive").GetComponent<UIButton>();
        UIEventListener.Get(btnRelive.gameObject).onClick = delegate(GameObject btn)
        {
            if (!_isRelive)
            {
                _isRelive = true;
                // 通知玩家复活
                int value = _relive_diamond[_relive_index];
                if (UISave.I().player.rmb >= value)
                {
                    UISave.I().player.rmb -= value;
                    UISave.I().OnChange();
                    App.isPause = false;
                    Player.I().Relive();
                    _form.isShow = false;

                    _relive_index++;
                }
                else
                {
                    UIText.I().ScreenText("Diamond is not enough", UIPrice.Kind.Max);
                }
            }
        };

        _reliveAds = _form.Find("btnMovie").gameObject;
        UIEventListener.Get(_reliveAds).onClick = delegate(GameObject btn)
        {
            _reliveAds.SetActive(false);
            // The callback acts only if the panel still reports isShow. A successful ad uses up
            // one revive price, just like a diamond revive.
            AdsAdMob.I().ShowAds(delegate(bool success)
            {
                if (!I().isShow)
                    return;

                if (success)
                {
                    _relive_index++;
                    App.isPause = false;
                    Player.I().Relive();
                    _form.isShow = false;
                }
            });
        };

        // 跳过 数字不再走动
        UIEventListener.Get(_form.Find("btnSkip").gameObject).onClick =
            delegate(GameObject btn)
            {
                // Skip takes one step off at once but never goes below 1, leaving the last second
                // to Update.
                if (_num > 1)
                {
                    SetNum(_num - 1);
                }
            };

    }


    public override void Show()
    {
        Init();
        _reliveAds.SetActive(true);
        // Once past the last price there is no offer, so the report shows straight away.
        if (_relive_index >= _relive_diamond.Length)
        {
            ShowReport();
            return;
        }

        _lblDiamond.text = UISave.I().player.rmb.ToString();
        // The remaining count leaves out the revive on offer, so index 0 of three prices shows x
        // 2.
        _lblRemaining.text = string.Format("Revive times x {0}", _relive_diamond.Length - _relive_index - 1);

        App.isPause = true;
        _form.isShow = true;
        _isRelive = false;
        
        _reliveLabel.text = _relive_diamond[_relive_index].ToString();
        // The grey cover blocks the button while the player's diamonds are below this revive's
        // price.
        _reliveGrey.SetActive(UISave.I().player.rmb < _relive_diamond[_relive_index]);
        SetNum(5);
    }

    void SetNum(int num)
    {
        _num = num;
        // This uses DateTime rather than game time, so the countdown keeps running while
        // App.isPause is set.
        _time = DateTime.Now.AddSeconds(1);

        ShowWave3D showWave = _form.form.GetComponent<ShowWave3D>();
        if (showWave != null)
        {
            showWave.SetWave(_num);
            showWave.三字组dummy.transform.localScale = Vector3.one * 0.5f;

            // The spin and pulse use time-scale independent updates. The 0.499 s yoyo runs twice,
            // making one out-and-back in about a second to match each countdown step.
            HOTween.To(showWave.三字组dummy.transform, 0.99f, new TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 360, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            HOTween.To(showWave.三字组dummy.transform, 0.499f, new TweenParms()
                .Prop("localScale", Vector3.one * 1.5f)
                .Loops(2, LoopType.Yoyo)
                .Ease(EaseType.EaseOutCubic)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate));

        }
    }

    void ShowReport()
    {
        Hide();
        UIReport.I().Show();
    }


    void Update()
    {
        if (!_form.isShow)
            return;

        // A step is due once a second has passed; reaching 0 hides the panel and shows the report.
        if (_num > 0 && DateTime.Now >= _time)
        {
            SetNum(_num - 1);
            if (_num <= 0)
            {
                ShowReport();
            }
        }
    }
    #endregion
}
