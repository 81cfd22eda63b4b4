/*
 * Builds the battery purchase and upgrade panel that opens over a pedestal during a fight.
 * UIBatteryFight wraps one cloned button for a battery table entry: it shows stars, price and
 * icon, and forwards clicks. UIBattery is a singleton that keeps the list of these buttons and
 * rebuilds it from the player's selected batteries. On Show, it offers either purchases for an
 * empty pedestal, or sell, level-up, max-level and repair for an occupied one. Show pauses the
 * game with Time.timeScale = 0, and each close path in this class goes through Hide, which sets it
 * back to 1.
 */
using SKY;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns one battery button made from a prefab clone; the constructor wires everything, and Release
/// destroys the clone.
/// </summary>
public class UIBatteryFight
{
    private TableBattery _table;
    private GameObject _ui;
    private UITexture _uiIcon;

    /// <summary>
    /// The clone is renamed to the table id and needs children named icon, num and star1 to star5.
    /// The click callback receives this wrapper and the clicked GameObject.
    /// </summary>
    public UIBatteryFight(TableBattery table, GameObject obj, System.Action<UIBatteryFight, GameObject> click)
    {
        _ui = obj;
        _table = table;
        _ui.name = _table.id;
        _uiIcon = UnityTool.FindChild<UITexture>(_ui, "icon");
        GameObject[] star = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            star[i] = UnityTool.Find(_ui.transform, "star" + (i + 1).ToString()).gameObject;
        }
        int level = _table.level;
        // Levels 1 to 4 light that many stars; level 3, for example, shows star1 to star3.
        // Level 0 shows none. Level 5 and above shows star5 alone.
        if (level >= Define.BATTERY_LEVEL_MAX)
        {
            // Index 4 is star5, the only star left on for a battery at the maximum level.
            int t = 4;
            for (int i = 0; i < t; i++)
            {
                star[i].SetActive(false);
            }
            star[t].SetActive(true);
        }
        else if (level == 0)
        {
            for (int i = 0; i < 5; i++)
            {
                star[i].SetActive(false);
            }
        }
        else
        {
            for (int i = level; i < 5; i++)
            {
                star[i].SetActive(false);
            }
            for (int i = 0; i < level; i++)
            {
                star[i].SetActive(true);
            }
        }
        // The label shows the create price; RefreshPrice later greys the icon when that price
        // can't be paid.
        UnityTool.FindChild<UILabel>(_ui, "num").text = table.createPrice.price.ToString();

        _uiIcon.mainTexture = Resources.Load<Texture>(_table.iconBig);

        UIEventListener.Get(_ui.gameObject).onClick = delegate (GameObject b)
        {
            click(this, b);
        };
    }

    public TableBattery table
    {
        get
        {
            return _table;
        }
    }

    public void Release()
    {
        Object.Destroy(_ui.gameObject);
    }

    public void RefreshPrice()
    {
        NGUITool.SetShowGrey(_uiIcon, !table.createPrice.isEnough());
    }

    /// <summary>
    /// Rebuilds a grid from scratch. The optional list is emptied and all grid children are
    /// deleted, then one button per battery is cloned at the slot CalcUIGridIndex gives for index i
    /// of battery.Count. When list is null, no wrapper is handed back to the caller.
    /// </summary>
    public static void Refresh(UIGrid grid, GameObject prefab, List<UISave.Battery> battery,
        List<UIBatteryFight> list = null,
        System.Action<UIBatteryFight, GameObject> click = null)
    {
        if (list != null)
        {
            list.Clear();
        }
        UnityTool.DelChilds(grid.gameObject);
        UIBatteryFight uiBF;
        for (int i = 0; i < battery.Count; i++)
        {
            TableBattery table = battery[i].GetTable();
            uiBF = new UIBatteryFight(table, UnityTool.ClonePrefab(prefab, grid.transform, NGUITool.CalcUIGridIndex(grid, i, battery.Count)), click);
            if (list != null)
            {
                list.Add(uiBF);
            }
        }
    }
}

public class UIBattery : UIBase
{
    private Transform _levelUpRoot;
    private UIGrid _grid;
    private GameObject _createRoot;
    private UIGrid _grdBattery;

    List<UIBatteryFight> _battery = new List<UIBatteryFight>();
    private float _showTime = 0;
    private Pedestal _pedestal;
    private UIButton _btnSell;
    private Transform _sellGoldRoot;
    private UIButton _btnLevelUp;
    private Transform _levelupGoldRoot;
    private UIButton _btnRepair;
    private Transform _repairGoldRoot;
    private UIButton _btnLvMax;
    private Transform _lvMaxGoldRoot;
    private TableBattery _table;
    private GameObject _prefab;
    private UISprite _bkgSprite;
    private int _lastGear = 0;

    public UIBattery()
    {
        _form = NGuiForm.FindForm("Battery");
        _form.isShow = false;

        _prefab = _form.Find("BatteryPrefab").gameObject;

        _bkgSprite = _form.Find("LevelUpImage").GetComponent<UISprite>();

        UIEventListener.Get(_form.Find("btnHide").gameObject).onClick = delegate (GameObject b)
        {
            // _showTime is 0.5 s after Show, measured in RealTime because scaled time is paused;
            // hide clicks before then are ignored.
            if (RealTime.time > _showTime)
            {
                Hide();
            }
        };

        _btnLevelUp = _form.Find("btnLevelUp").GetComponent<UIButton>();
        UIEventListener.Get(_btnLevelUp.gameObject).onClick = delegate (GameObject b)
        {
            // Closes the panel only when LevelUp(false) reports success; otherwise the panel stays
            // open.
            if (_pedestal.LevelUp(false))
            {
                Hide();
            }
        };
        _levelupGoldRoot = UnityTool.Find(_btnLevelUp.transform, "levelupGoldRoot");

        _btnRepair = _form.Find("btnRepair").GetComponent<UIButton>();
        UIEventListener.Get(_btnRepair.gameObject).onClick = delegate (GameObject b)
        {
            // Repair needs a damaged battery and a paid repair price. When both hold, it counts
            // the repair and sets HP to HP_MAX. The panel closes either way.
            if (!_pedestal.battery.isFullHp && _table.repairPrice.Repair(NGUITool.Pos3DTo2D(_btnRepair.transform.position), UIFight.I(), Define.BATTERY_REAPIR_PRICE_RATE))
            {
                Battery.repairCount++;
                _pedestal.battery.attr.set(Attr.HP, _pedestal.battery.attr.get(Attr.HP_MAX));
                _pedestal.battery.RefreshHpUI();
            }
            Hide();
        };
        _repairGoldRoot = UnityTool.Find(_btnRepair.transform, "repairGoldRoot");

        _btnLvMax = _form.Find("btnLvMax").GetComponent<UIButton>();
        UIEventListener.Get(_btnLvMax.gameObject).onClick = delegate (GameObject b)
        {
            //LevelUpMax
            UISure.I().Show(_btnLvMax.transform, "Upgrade to full?", delegate ()
            {
                // Runs only after confirmation in UISure, and closes the panel only if the full
                // upgrade succeeds.
                if (_pedestal.LevelUp(true))
                {
                    Hide();
                }
            });
        };
        _lvMaxGoldRoot = UnityTool.Find(_btnLvMax.transform, "lvMaxGoldRoot");

        _btnSell = _form.Find("btnSell").GetComponent<UIButton>();
        UIEventListener.Get(_btnSell.gameObject).onClick = delegate (GameObject b)
        {
            UISure.I().Show(_btnSell.transform, "Are you sell?", delegate ()
            {
                // Sell runs after confirmation, and the panel is hidden right after it.
                _pedestal.Sell();
                Hide();
            });
        };
        _sellGoldRoot = UnityTool.Find(_btnSell.transform, "sellGoldRoot");
        _levelUpRoot = UnityTool.Find(_form.form, "LevelUpRoot");
        _grid = UnityTool.Find(_levelUpRoot.transform, "root").GetComponent<UIGrid>();
        _createRoot = UnityTool.Find(_form.form, "CreateRoot").gameObject;

        _grdBattery = _form.Find("grdBattery").GetComponent<UIGrid>();
        // Update is driven by RPGApp.Update200Event, not by a per-frame call.
        RPGApp.Update200Event += Update;
    }

    public static UIBattery I()
    {
        return Singleton<UIBattery>.Instance;
    }

    public List<UIBatteryFight> battery
    {
        get { return _battery; }
    }



    public override void Hide()
    {
        // Restores normal game speed, undoing the pause that Show sets.
        Time.timeScale = 1;
        _form.isShow = false;
    }

    private void Update()
    {
        // Does nothing unless the fight UI and its battery HP root are both visible.
        if (!UIFight.I().isShow || !UIFight.I().batteryHpRoot.activeSelf)
        {
            return;
        }
        // Recomputes only when the player's gear has changed since the last check, and _lastGear
        // starts at 0. Example: when gear goes from 0 to 50, the flag becomes true if any button's
        // create price isEnough.
        if (_lastGear != Player.I().gear)
        {
            _lastGear = Player.I().gear;
            bool ready = false;
            for (int i = 0; i < _battery.Count; i++)
            {
                if (_battery[i].table.createPrice.isEnough())
                {
                    ready = true;
                    break;
                }
            }
            Pedestal.isBatteryCreateReady = ready;
        }
    }

    /// <summary>
    /// With no list given, rebuilds from the player's selected batteries. The rebuilt buttons use
    /// BatteryClick, so they stay after a purchase.
    /// </summary>
    public void OnChangeBattery(List<UISave.Battery> battery = null)
    {
        if (battery == null)
        {
            battery = UISave.I().player.GetSelectBattery();
        }
        UIBatteryFight.Refresh(_grdBattery, _prefab, battery, _battery, BatteryClick);
    }

    void BatteryClick(UIBatteryFight batteryFight, GameObject btn)
    {
        // Buy gets the pedestal's screen position and UIFight. On success, the panel closes before
        // the battery is created on _pedestal, which Show must have set.
        if (batteryFight.table.createPrice.Buy(NGUITool.Pos3DTo2D(_pedestal.transform.position), UIFight.I()))
        {
            Hide();//购买成功
            TableBattery.Create(batteryFight.table.id, _pedestal);
        }
    }

    /// <summary>
    /// One-shot button: it is destroyed, and leaves the list, only if Create returns a battery.
    /// </summary>
    void BatteryClickOnce(UIBatteryFight batteryFight, GameObject btn)
    {
        if (batteryFight.table.createPrice.Buy(NGUITool.Pos3DTo2D(_pedestal.transform.position), UIFight.I()))
        {
            Hide();//购买成功
            Battery ba = TableBattery.Create(batteryFight.table.id, _pedestal);
            if (ba != null)
            {
                batteryFight.Release();
                _battery.Remove(batteryFight);
            }
        }
    }

    /// <summary>
    /// Appends one button at the next grid slot; for example, with 3 children it goes at index 3 of
    /// 4. With isClick true it uses BatteryClickOnce; with false it uses BatteryClick and stays.
    /// </summary>
    public void AddBattery(TableBattery info, bool isClick = true)
    {
        if (isClick)
        {
            UIBatteryFight uiBF = new UIBatteryFight(info, UnityTool.ClonePrefab(_prefab, _grdBattery.transform, NGUITool.CalcUIGridIndex(_grdBattery, _grdBattery.transform.childCount, _grdBattery.transform.childCount + 1)), BatteryClickOnce);
            _battery.Add(uiBF);
        }
        else
        {
            UIBatteryFight uiBF = new UIBatteryFight(info, UnityTool.ClonePrefab(_prefab, _grdBattery.transform, NGUITool.CalcUIGridIndex(_grdBattery, _grdBattery.transform.childCount, _grdBattery.transform.childCount + 1)), BatteryClick);
            _battery.Add(uiBF);
        }

    }

    /// <summary>
    /// Linear search by table id; returns true at the first match.
    /// </summary>
    public bool FindBattery(string id)
    {
        for (int i = 0; i < _battery.Count; i++)
        {
            if (_battery[i].table.id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Points the panel at a pedestal, pauses the game and shows either the purchase grid or the
    /// level-up buttons. It must run before any button handler, since every handler reads
    /// _pedestal.
    /// </summary>
    public void Show(Pedestal ped)
    {
        _pedestal = ped;
        _showTime = RealTime.time + 0.5f;
        _form.isShow = true;
        Time.timeScale = 0;
        if (ped.battery == null)
        {
            _table = null;
            _createRoot.SetActive(true);
            // For an empty pedestal, each purchase icon is greyed or not depending on whether its
            // price can be paid now.
            for (int i = 0; i < _battery.Count; i++)
            {
                _battery[i].RefreshPrice();
            }
            _levelUpRoot.gameObject.SetActive(false);
        }
        else
        {
            _table = ped.battery.table;

            _createRoot.SetActive(false);

            // Moves the level-up panel to the pedestal's screen position; it is clamped
            // horizontally further down.
            _levelUpRoot.position = NGUITool.Pos3DTo2D(ped.transform.position);
            _levelUpRoot.gameObject.SetActive(true);

            _table.sellPrice.SetUI(_sellGoldRoot, Define.BATTERY_SELL_PRICE_RATE);
            // Sell is always shown, so the count of visible buttons starts at 1 and can reach at most 4.
            int buttonCount = 1;

            TableBattery t = TableBattery.Get(ped.battery.table.levelUpNext);
            _btnLvMax.gameObject.SetActive(false);
            // Level-up is offered only when the next table exists and has level 0. Max-level is
            // hidden first, so only the nested check below can show it.
            if (t == null || t.level != 0)
            {
                _btnLevelUp.gameObject.SetActive(false);
            }
            else
            {
                buttonCount++;
                _btnLevelUp.gameObject.SetActive(true);
                t.createPrice.SetUI(_levelupGoldRoot);

                t = ped.battery.table;
                // Max-level also needs a next entry on the current table and a levelUpLevel below
                // 4. It shows the current table's createMaxPrice, while level-up shows the next
                // table's createPrice.
                if (!string.IsNullOrEmpty(t.levelUpNext) && t.levelUpLevel < 4)
                {
                    buttonCount++;
                    _btnLvMax.gameObject.SetActive(true);
                    t.createMaxPrice.SetUI(_lvMaxGoldRoot);
                }
            }

            _btnRepair.gameObject.SetActive(!ped.battery.isFullHp);
            if (_btnRepair.gameObject.activeSelf)
            {
                _table.repairPrice.SetUI(_repairGoldRoot, Define.BATTERY_REAPIR_PRICE_RATE);
                buttonCount++;
            }
            _grid.Reposition();
            int bkgWidth = 0;
            int maxX = 0;
            // Background width grows and the horizontal clamp tightens as more buttons show.
            // Example: 3 buttons give width 492 and limit x to -119..119, so a pedestal at local x
            // 200 puts the panel at 119.
            switch (buttonCount)
            {
                case 1:
                    bkgWidth = 289;
                    maxX = 216;
                    break;
                case 2:
                    bkgWidth = 345;
                    maxX = 184;
                    break;
                case 3:
                    bkgWidth = 492;
                    maxX = 119;
                    break;
                case 4:
                    bkgWidth = 622;
                    maxX = 53;
                    break;
            }
            _bkgSprite.width = bkgWidth;

            Vector3 pos = _levelUpRoot.localPosition;
            if (pos.x < -maxX)
            {
                pos.x = -maxX;
            }
            if (pos.x > maxX)
            {
                pos.x = maxX;
            }
            _levelUpRoot.localPosition = pos;
        }
    }
}
