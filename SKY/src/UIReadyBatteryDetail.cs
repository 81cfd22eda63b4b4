/*
 * Shows the detail panel for one battery, filling its icons, stat pips, stars and experience bar
 * from its table row and save record, and offers unlock, upgrade, max-upgrade and equip actions.
 * Show stores the table, the save and the calling UIReadyBattery, runs the one-time Init that
 * finds widgets and binds clicks, then calls OnRefresh, which recomputes the whole panel from
 * those fields. Each action changes UISave, calls OnChange, refreshes the caller's view and then
 * calls OnRefresh again. Update is hooked to Update200Event and makes the stat gain overlay blink
 * only while the upgrade button shows ready.
 */
using UnityEngine;
using SKY;

public class UIReadyBatteryDetail : UIBase
{
    /// <summary>
    /// Row shown for the battery's current level. OnRefresh replaces it with _save.GetTable()
    /// whenever a save exists.
    /// </summary>
    TableBattery _table;
    /// <summary>
    /// Row that gives the piece count and coin cost of the next step. It is the same row as _table
    /// when the battery is owned and unlocked, and the top row from GetTableMax when it is unowned
    /// or locked.
    /// </summary>
    TableBattery _tableUnlock;
    /// <summary>
    /// Null means the player does not own this battery; isEmpty and most branches of OnRefresh test
    /// this.
    /// </summary>
    UISave.Battery _save;
    UIReadyBattery _battery;    // 传递信息给主界面
    public static UIReadyBatteryDetail I()
    {
        return Singleton<UIReadyBatteryDetail>.Instance;
    }

    public bool isEmpty
    {
        get { return _save == null; }
    }

    /// <summary>
    /// 显示武器界面
    /// </summary>
    /// <param name="isRmb">是否钻石购买</param>
    public void Show(TableBattery table, UISave.Battery save, UIReadyBattery battery, bool isRmb=false)
    {
        // Init must run before the fields are used, because OnRefresh writes to widgets that Init
        // finds.
        Init();
        _table = table;
        _save = save;
        _battery = battery;
        _isRmb = isRmb;
        OnRefresh();
        _rootObj.SetActive(true);
    }



    // 星级设置
    void SetStar(int lv)
    {
        // Hides stars lv to 4, then shows stars 0 to lv-1, so lv 3 lights the first three of five.
        // A value above 5 would run past the five-element array.
        for (int i = lv; i < 5; i++)
        {
            _star[i].SetActive(false);
        }
        for (int i = 0; i < lv; i++)
        {
            _star[i].SetActive(true);
        }
    }
    // 初始化
    GameObject _rootObj;    // 界面gameobject
    UISprite _品质框;
    UISprite _品质名称;
    UISprite _类型名称;
    UILabel _描述;          // 游戏描述
    UITexture _名称图标;    // 右侧名称图标
    UITexture _方形图标;    // 左侧大图标

    // 等级
    UILabel _num;
    UITexture _状态图标; // 状态图标
    UITexture _状态名称; // 状态名称
    UILabel _状态描述; // 状态描述
    GameObject _expReady; // 经验进度条满了，准备升级才会出现的光圈
    UISlider _expBar;    // 经验进度条
    UILabel _expLabel; // 经验数值
    GameObject[] _star;   // 等级对应的星星

    // 升级状态数值表
    public class AttrState
    {
        /// <summary>
        /// Builds one row of 20 pips for the current value and a second row of 20 for the upgraded
        /// value. The pips are found as children named Sprite (1) to Sprite (20) under 显示值 and 升级值.
        /// </summary>
        public AttrState(Transform root)
        {
            attr = new GameObject[MAX_COUNT];
            Transform transAttr = UnityTool.Find(root, "显示值");
            for (int i = 0; i < MAX_COUNT; i++)
            {
                attr[i] = UnityTool.Find(transAttr, string.Format("Sprite ({0})", i + 1)).gameObject;
            }

            // 升级值表
            leaveUp = new GameObject[MAX_COUNT];
            leaveUpRoot = UnityTool.Find(root, "升级值");
            for (int i = 0; i < MAX_COUNT; i++)
            {
                leaveUp[i] = UnityTool.Find(leaveUpRoot, string.Format("Sprite ({0})", i + 1)).gameObject;
            }
        }

        const int MAX_COUNT = 20;
        GameObject[] attr;  // 显示值

        Transform leaveUpRoot;
        GameObject[] leaveUp;  // 升级值

        /// <summary>
        /// Visibility of the whole upgrade row; Update flips it to make the gain blink.
        /// </summary>
        public bool showUp
        {
            get { return leaveUpRoot.gameObject.activeSelf; }
            set { leaveUpRoot.gameObject.SetActive(value); }
        }

        /// <summary>
        /// Lights the first value pips. If upValue is above 0, it shows the upgrade row with only
        /// pips value to upValue-1 lit, so value 6 and upValue 9 light gain pips 6, 7 and 8. When
        /// upValue is not above value, the row shows with nothing lit. Both counts must be at most
        /// 20.
        /// </summary>
        public void SetValue(int value, int upValue)
        {
            for (int i = value; i < attr.Length; i++)
            {
                attr[i].SetActive(false);
            }
            for (int i = 0; i < value; i++)
            {
                attr[i].SetActive(true);
            }

            // 升级值
            if (upValue > 0)
            {
                leaveUpRoot.gameObject.SetActive(true); // 如果有升级值则所有盔甲都显示灰的
                // Clearing every gain pip first stops pips from an earlier, larger call from
                // staying lit.
                for (int i = 0; i < leaveUp.Length; i++)
                {
                    leaveUp[i].SetActive(false);
                }
                for (int i = value; i < upValue; i++)
                {
                    leaveUp[i].SetActive(true);
                }
            }
            else
            {
                leaveUpRoot.gameObject.SetActive(false);
            }
        }
    }


    AttrState _生命;
    AttrState _伤害;
    AttrState _攻击速度;

    GameObject _箭头_生命;
    GameObject _箭头_伤害;
    GameObject _箭头_攻击速度;

    // 攻击状态
    GameObject _攻击状态根;
    UITexture _攻击状态图标;
    UILabel _攻击状态描述;

    // 花费
    UILabel _lblMoney; // 直接解锁的金币
    UILabel _lblMoneyUnLock;

    Transform _leaveUp; // 这个按钮既是 达到升级经验后的升级按钮 也是 武器镶嵌零件后升级的按钮
    Transform _炮台解锁; // 解锁炮塔的按钮
    Transform _炮台钻石解锁; // 解锁炮塔的钻石按钮

    GameObject _leaveUpOK; // 升级的按钮 ok的情况下显示
    GameObject _leaveUpNO; // 升级的按钮 不ok的情况下显示
    Transform _leaveUpMax; // 双倍升级
    GameObject _leaveUpMaxOK;
    GameObject _leaveUpMaxNO;
    UILabel _lblRMBMax;


    Transform _equip; // 装备按钮
    Transform _unEquip; // 卸下按钮

    bool _isRmb;    // 是否钻石购买
    UIPrice _rmbUnlock; // 解锁需要多少钻石
    UILabel _lblRmbUnLock;
    void Init()
    {
        // Widgets are found and clicks are bound once; later calls reuse them while the form
        // exists.
        if (_form != null)
            return;
        _form = NGuiForm.FindForm("BatteryDetail");

        _rootObj = _form.form.gameObject;
        // From here on Update runs on every Update200Event tick and checks isShow itself.
        RPGApp.Update200Event += Update;

        Transform transLevel = UnityTool.Find(_rootObj.transform, "batteryIcon").transform;
        _expBar = UnityTool.Find(transLevel, "expBar").GetComponent<UISlider>();
        _expLabel = UnityTool.Find(_expBar.transform, "expLabel").GetComponent<UILabel>();
        _star = new GameObject[5];
        _num = UnityTool.Find(transLevel, "num").GetComponent<UILabel>();
        for (int i = 0; i < 5; i++)
        {
            _star[i] = UnityTool.Find(transLevel, "star" + (i + 1).ToString()).gameObject;
        }
        Transform transRoot = _rootObj.transform;
        _描述 = UnityTool.Find(transRoot, "描述").GetComponent<UILabel>();
        _品质框 = UnityTool.Find(transRoot, "品质框").GetComponent<UISprite>();
        _品质名称 = UnityTool.Find(transRoot, "品质名称").GetComponent<UISprite>();
        _类型名称 = UnityTool.Find(transRoot, "类型名称").GetComponent<UISprite>();
        _名称图标 = UnityTool.Find(transRoot, "名称图标").GetComponent<UITexture>();
        _方形图标 = UnityTool.Find(transRoot, "方形图标").GetComponent<UITexture>();
        _状态图标 = UnityTool.Find(transRoot, "状态图标").GetComponent<UITexture>();
        _状态名称 = UnityTool.Find(transRoot, "状态名称").GetComponent<UITexture>();
        _状态描述 = UnityTool.Find(transRoot, "状态描述").GetComponent<UILabel>();
        _lblMoney = UnityTool.Find(transRoot, "lblMoney").GetComponent<UILabel>();
        _lblMoneyUnLock = UnityTool.Find(transRoot, "lblMoneyUnLock").GetComponent<UILabel>();
        _lblRmbUnLock = UnityTool.Find(transRoot, "lblRmbUnLock").GetComponent<UILabel>();
        _lblRMBMax = UnityTool.Find(transRoot, "lblRMBMax").GetComponent<UILabel>();

        _攻击状态根 = UnityTool.Find(transRoot, "状态").gameObject;
        _攻击状态图标 = UnityTool.Find(_攻击状态根.transform, "攻击状态图标").GetComponent<UITexture>();
        _攻击状态描述 = UnityTool.Find(_攻击状态根.transform, "攻击状态描述").GetComponent<UILabel>();

        _生命 = new AttrState(UnityTool.Find(transRoot, "生命"));
        _伤害 = new AttrState(UnityTool.Find(transRoot, "伤害"));
        _攻击速度 = new AttrState(UnityTool.Find(transRoot, "攻击速度"));


        _箭头_生命 = UnityTool.Find(transRoot, "升级标志-生命").gameObject;
        _箭头_伤害 = UnityTool.Find(transRoot, "升级标志-伤害").gameObject;
        _箭头_攻击速度 = UnityTool.Find(transRoot, "升级标志-攻击速度").gameObject;

        _expReady = UnityTool.Find(_expBar.transform, "expReady").gameObject;

        _炮台解锁 = UnityTool.Find(transRoot, "炮台解锁");
        _炮台钻石解锁 = UnityTool.Find(transRoot, "炮台钻石解锁");
        _leaveUp = UnityTool.Find(transRoot, "btnLeaveUp");
        _leaveUpOK = UnityTool.Find(_leaveUp.transform, "leaveUpOK").gameObject;
        _leaveUpNO = UnityTool.Find(_leaveUp.transform, "leaveUpNO").gameObject;
        _leaveUpMax = UnityTool.Find(transRoot, "btnLeaveUpMax");
        _leaveUpMaxOK = UnityTool.Find(_leaveUpMax.transform, "leaveUpMaxOK").gameObject;
        _leaveUpMaxNO = UnityTool.Find(_leaveUpMax.transform, "leaveUpMaxNO").gameObject;
        _equip = UnityTool.Find(transRoot, "btnEquip");
        _unEquip = UnityTool.Find(transRoot, "btnUnEquip");
        UIEventListener.Get(UnityTool.Find(transRoot, "btnDetailReturn").gameObject).onClick =
            delegate(GameObject btn)
            {
                Hide();
            };

        // Gold unlock: LeaveUp raises a level -1 save to 0 and charges the unlock row's coins and
        // pieces, then the caller plays its unlock animation.
        UIEventListener.Get(_炮台解锁.gameObject).onClick =
            delegate(GameObject btn)
            {
                LeaveUp();
                _battery.ShowUnlockAni();
                Hide();
            };
        UIEventListener.Get(_炮台钻石解锁.gameObject).onClick =
            delegate(GameObject btn)
            {
                // Diamond unlock charges the price that OnRefresh got from Define.GetPrice. It
                // adds the battery and resets the found record to level 0 with no pieces before
                // saving.
                UISave.I().player.rmb -= _rmbUnlock.price;
                UISave.I().player.AddBattery(_table.id, 1);
                UISave.Battery save = UISave.I().player.FindBattery(_table.id, -1);
                save.level = 0;
                save.piece = 0;
                UISave.I().OnChange();
                // The caller is initialised again with the new save record so its view matches the
                // owned battery.
                _battery.Init(_table, save);
                _battery.ShowUnlockAni();
                Hide();
            };

        UIEventListener.Get(_leaveUp.gameObject).onClick =
            delegate(GameObject btn)
            {
                // The OK child's visibility is the readiness flag set by OnRefresh. When it is
                // off, the message says whether pieces or coins are lacking.
                if (_leaveUpOK.activeSelf == false)
                {
                    if (_save != null && _table.isLeaveUp(_save) == false)
                    {
                        UIText.I().ScreenText(string.Empty, UIPrice.Kind.Battery);
                    }
                    else
                    {
                        UIText.I().ScreenText(string.Empty, UIPrice.Kind.Money);
                    }
                    return;
                }
                // The LeaveUp panel is shown before LeaveUp runs, so it reads the level and row
                // from before the upgrade and can animate the star the upgrade adds.
                UIReadyBatteryLeaveUp.I().Show(_table, _save, _battery);
                LeaveUp();
            };

        UIEventListener.Get(_leaveUpMax.gameObject).onClick =
            delegate(GameObject btn)
            {
                // Max upgrade needs only enough diamonds, as checked in OnRefresh.
                if (!_leaveUpMaxOK.activeSelf)
                {
                    UIText.I().ScreenText(string.Empty, UIPrice.Kind.RMB);
                    return;
                }
                UIReadyBatteryLeaveUp.I().Show(_table, _save, _battery, true);
                LeaveUp(true);
            };



        UIEventListener.Get(_equip.gameObject).onClick = SwitchSelect;
        UIEventListener.Get(_unEquip.gameObject).onClick = SwitchSelect;
    }

    // 直接升级
    void LeaveUp(bool isRmb = false)
    {
        // The diamond path jumps straight to level 4, which OnRefresh shows as five stars. The
        // coin path charges the step cost from _tableUnlock, spends its piece count and adds one
        // level; for example, 12 pieces with pieceNum 10 leaves 2.
        if (isRmb)
        {
            UISave.I().player.rmb -= _rmbUnlock.price;
            _save.level = 4;
            UISave.I().OnChange();
        }
        else
        {
            UISave.I().player.money -= _tableUnlock.piecePrice.price;
            _save.piece -= _tableUnlock.pieceNum;
            _save.level++;
            UISave.I().OnChange();
        }
        // The caller's view is refreshed first so that both views show the new level.
        _battery.Refreah();
        OnRefresh();
    }

    void Update()
    {
        if (!isShow) return;

        // 升级情况下 每0.5秒切换显示升级值和升级前的值
        if (_leaveUpOK.activeSelf == false) return;

        // All three rows take one flag from the life row, so they blink in step.
        bool value = !_生命.showUp;
        _生命.showUp = value;
        _伤害.showUp = value;
        _攻击速度.showUp = value;
    }

    // 强行卸下
    public void OnUnEquip()
    {
        // This toggles just as the buttons do, so it removes the battery only when it is currently
        // selected.
        SwitchSelect(null);
    }

    /// <summary>
    /// Toggles selection. Only when SetSelect reports success are this panel, the caller and the
    /// ready screen's battery order updated.
    /// </summary>
    void SwitchSelect(GameObject btn)
    {
        if (_save.SetSelect(!_save.isSelect))
        {
            OnRefresh();
            _battery.Refreah();

            UIReady.I().OnBatterySort();
        }
    }

    /// <summary>
    /// Rebuilds the whole panel from _table, _save and _isRmb; Show and every action call it.
    /// </summary>
    void OnRefresh()
    {
        if (_save != null)
            _table = _save.GetTable();
        _tableUnlock = _table;
        if (_save == null || _save.level < 0)
        {
            // 如果是未解锁的则显示当前武器最后一级的信息
            _tableUnlock = _table.GetTableMax();
        }

        _名称图标.mainTexture = Resources.Load<Texture>(_table.nameIcon);
        _名称图标.MakePixelPerfect();
        _名称图标.transform.localScale = Vector3.one * 0.65f;
        // The status widgets and the description text come from the root row named by _table.root,
        // not from the level row.
        TableBattery tableRoot = SKY.TableRecordTemplate<TableBattery, string>.Get(_table.root);
        // An empty status icon path hides the status widget's parent group.
        if (tableRoot.状态图标.Length == 0)
        {
            _状态图标.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _状态图标.transform.parent.gameObject.SetActive(true);
            _状态图标.mainTexture = Resources.Load<Texture>(tableRoot.状态图标);
            _状态名称.mainTexture = Resources.Load<Texture>(tableRoot.状态名称);
            _状态名称.MakePixelPerfect();
            _状态名称.transform.localScale = Vector3.one * 0.65f;
            _状态描述.text = tableRoot.状态描述;
        }

        if (_table.攻击状态图标.Length == 0)
        {
            _攻击状态根.SetActive(false);
        }
        else
        {
            _攻击状态根.SetActive(true);
            _攻击状态图标.mainTexture = Resources.Load<Texture>(_table.攻击状态图标);
            _攻击状态描述.text = _table.攻击状态描述;
        }
        _方形图标.mainTexture = Resources.Load<Texture>(_table.iconBig);
        _描述.text = tableRoot.detail;

        _品质框.spriteName = _table.品质框;
        _品质名称.spriteName = _table.品质名称;
        _类型名称.spriteName = _table.类型名称;

        // _num shows the row's create price.
        _num.text = _table.createPrice.price.ToString();

        _lblMoney.text = _table.piecePrice.price.ToString();
        // The unlock label uses the row chosen into _tableUnlock, which is the top row for an
        // unowned or locked battery.
        _lblMoneyUnLock.text = _tableUnlock.piecePrice.price.ToString();

        // One diamond price feeds the diamond unlock label, the max-upgrade label and the
        // affordability check further down.
        _rmbUnlock = Define.GetPrice(_table, _save);
        _lblRmbUnLock.text = _rmbUnlock.price.ToString();
        _lblRMBMax.text = _rmbUnlock.price.ToString();

        if (_save == null)
        {
            SetStar(0);
            _expBar.gameObject.SetActive(false);
        }
        else
        {
            // Level -1 gives no stars, level 0 gives one star and level 4 gives all five.
            SetStar(_save.level + 1);
            _expBar.gameObject.SetActive(true);
            // For example, 7 pieces of 10 gives a bar value of 0.7 and the label 7\10. More pieces
            // than needed clamps the bar to full.
            _expBar.value = Mathf.Clamp01((float)_save.piece / _tableUnlock.pieceNum);
            _expLabel.text = string.Format("{0}\\{1}", _save.piece, _tableUnlock.pieceNum);
        }



        // Ready needs both enough pieces and enough coins; an unowned battery is never ready. One flag
        // drives the gain overlay here and, further down, the glow ring, the button state and the blink.
        bool isEnoughOK = _save != null && _tableUnlock.isLeaveUp(_save) && _tableUnlock.piecePrice.isEnough();
        if (isEnoughOK)
        {
            // Gains are measured against the next row. With no next row, or a locked save, it
            // falls back to the same row, which leaves every arrow off.
            TableBattery tableNext = SKY.TableRecordTemplate<TableBattery, string>.Get(_table.next);
            if (tableNext == null || _save == null || _save.level < 0)
            {
                tableNext = _table;
            }
            _生命.SetValue(_table.hp, tableNext.hp);
            _箭头_生命.SetActive(tableNext.hp > _table.hp);

            _伤害.SetValue(_table.伤害, tableNext.伤害);
            _箭头_伤害.SetActive(tableNext.伤害 > _table.伤害);

            _攻击速度.SetValue(_table.攻击速度, tableNext.攻击速度);
            _箭头_攻击速度.SetActive(tableNext.攻击速度 > _table.攻击速度);
        }
        else
        {
            // An upValue of 0 hides the gain rows, so nothing blinks.
            _生命.SetValue(_table.hp, 0);
            _箭头_生命.SetActive(false);

            _伤害.SetValue(_table.伤害, 0);
            _箭头_伤害.SetActive(false);

            _攻击速度.SetValue(_table.攻击速度, 0);
            _箭头_攻击速度.SetActive(false);
        }


        // When the battery is unowned, only one of the two unlock buttons shows, chosen by _isRmb.
        if (isEmpty)
        {
            // not ready, so the gain does not blink
            _leaveUpOK.SetActive(isEnoughOK);
            _leaveUp.gameObject.SetActive(false);
            _equip.gameObject.SetActive(false);
            _unEquip.gameObject.SetActive(false);

            _炮台解锁.gameObject.SetActive(!_isRmb);
            _炮台钻石解锁.gameObject.SetActive(_isRmb);
            _leaveUpMax.gameObject.SetActive(false);
        }
        else
        {
            // An owned but locked battery (level below 0) still shows the matching unlock button;
            // the upgrade group appears from level 0.
            _炮台解锁.gameObject.SetActive(_save.level < 0 && !_isRmb);
            _炮台钻石解锁.gameObject.SetActive(_save.level < 0 && _isRmb);
            _leaveUp.transform.parent.gameObject.SetActive(_save.level >= 0);

            if (_save.isMaxLevel())
            {
                _leaveUpMax.gameObject.SetActive(false);
            }
            else
            {
                _leaveUpMax.gameObject.SetActive(true);
                // Max upgrade shows its OK or NO face by comparing the player's diamonds with the
                // shared price.
                bool isEnough = UISave.I().player.rmb >= _rmbUnlock.price;
                _leaveUpMaxOK.SetActive(isEnough);
                _leaveUpMaxNO.SetActive(!isEnough);
            }

            // The same flag drives the glow ring, the OK and NO faces that the click handler
            // tests, and the blink in Update.
            _expReady.SetActive(isEnoughOK);
            _leaveUpOK.SetActive(isEnoughOK);
            _leaveUpNO.SetActive(!isEnoughOK);
            _leaveUp.gameObject.SetActive(true);

            // Exactly one of equip and unequip shows, depending on isSelect.
            _equip.gameObject.SetActive(!_save.isSelect);
            _unEquip.gameObject.SetActive(_save.isSelect);
        }
    }
}
