/*
 * Shows a popup that previews one battery upgrade. It draws stat pips with gain rows and arrows,
 * comparing the current row with the next row or, for a max upgrade, with the top row, plus the
 * star for the new level. Show runs Init once per form, fills the widgets and schedules the new
 * star after a delay. Hide unhooks Update, destroys the form object and clears _form, so the next
 * Show builds it again. While hooked, Update flips the gain rows on each Update200Event tick.
 */
using System;
using UnityEngine;
using SKY;

public class UIReadyBatteryLeaveUp : UIBase
{
    TableBattery _table;
    UISave.Battery _save;
    UIReadyBattery _battery;    // 传递信息给主界面 

    public static UIReadyBatteryLeaveUp I()
    {
        return Singleton<UIReadyBatteryLeaveUp>.Instance;
    }

    public bool isEmpty
    {
        get { return _save == null; }
    }

   
    /// <summary>
    /// 显示武器界面
    /// </summary>
    /// <param name="isMaxLevel">是否直接升到最高级</param>
    public void Show(TableBattery table, UISave.Battery save, UIReadyBattery battery, bool isMaxLevel = false)
    {
        Init();
        _table = table;
        _save = save;
        _battery = battery;

        TableBattery tableNext = null;
        if (isMaxLevel)
        {
            tableNext = _table.GetTableMax();
        }
        else
        {
            tableNext = SKY.TableRecordTemplate<TableBattery, string>.Get(_table.next);
        }
        // A missing row or a locked save compares the row with itself, so no arrow lights.
        if (tableNext == null || _save.level < 0)
        {
            tableNext = _table;
        }

        _生命.SetValue(_table.hp, tableNext.hp);
        _箭头_生命.SetActive(tableNext.hp > _table.hp);

        _伤害.SetValue(_table.伤害, tableNext.伤害);
        _箭头_伤害.SetActive(tableNext.伤害 > _table.伤害);

        _攻击速度.SetValue(_table.攻击速度, tableNext.攻击速度);
        _箭头_攻击速度.SetActive(tableNext.攻击速度 > _table.攻击速度);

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

        _rootObj.SetActive(true);

        // Stars use the level from before the upgrade, because the caller opens this panel before
        // raising it. Level 1 lights two stars now and star index 2 after the delay, while a max
        // upgrade lights all five at once.
        if (_save.level >= 0)
        {
            if (isMaxLevel)
                SetStar(5);
            else
                SetStar(_save.level + 1);

            int starLast = _save.level + 1;
            // The star and its particle effect appear after the delay of 2. The grid is then
            // repositioned so the new star takes its place in the layout. Closed, or shown again,
            // before then, this form is gone and the new star is not its own.
            NGuiForm form = _form;
            SKY.DelayAction.Exec(2, ()=>
            {
                if (_form != form) return;
                _star[starLast].SetActive(true);
                _starLevelEffect[starLast].gameObject.SetActive(true);
                _star[starLast].transform.parent.GetComponent<UIGrid>().repositionNow = true;
            });
        }
        else
        {
            SetStar(0);
        }
    }

    // 星级设置
    void SetStar(int lv)
    {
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
    UITexture _方形图标;    // 左侧大图标

    UITexture _攻击状态图标;
    UILabel _攻击状态描述;
    GameObject _攻击状态根;

    GameObject[] _star;   // 等级对应的星星
    ParticleSystem[] _starLevelEffect;

    UIReadyBatteryDetail.AttrState _生命;
    UIReadyBatteryDetail.AttrState _伤害;
    UIReadyBatteryDetail.AttrState _攻击速度;

    GameObject _箭头_生命;
    GameObject _箭头_伤害;
    GameObject _箭头_攻击速度;

    void Init()
    {
        if (_form != null)
            return;

        _form = NGuiForm.FindForm("BatteryDetail_shengxing");
        _rootObj = _form.form.gameObject;

        RPGApp.Update200Event += Update;


        Transform transLevel = UnityTool.Find(_rootObj.transform, "batteryIcon").transform;
        _star = new GameObject[5];
        _starLevelEffect = new ParticleSystem[5];
        for (int i = 0; i < 5; i++)
        {
            // Index i maps to the child star(5-i), so _star[0] is star5 and _star[2] is star3.
            _star[i] = UnityTool.Find(transLevel, "star" + (5 - i).ToString()).gameObject;
            _starLevelEffect[i] = _star[i].GetComponentInChildren<ParticleSystem>();
            // Every star's particle effect starts hidden and is switched on only by the delayed
            // action.
            _starLevelEffect[i].gameObject.SetActive(false);
        }

        Transform transRoot = _rootObj.transform;
        _方形图标 = UnityTool.Find(transRoot, "方形图标").GetComponent<UITexture>();

        _攻击状态根 = UnityTool.Find(transRoot, "状态").gameObject;
        _攻击状态图标 = UnityTool.Find(_攻击状态根.transform, "攻击状态图标").GetComponent<UITexture>();
        _攻击状态描述 = UnityTool.Find(_攻击状态根.transform, "攻击状态描述").GetComponent<UILabel>();

        _生命 = new UIReadyBatteryDetail.AttrState(UnityTool.Find(transRoot, "生命"));
        _伤害 = new UIReadyBatteryDetail.AttrState(UnityTool.Find(transRoot, "伤害"));
        _攻击速度 = new UIReadyBatteryDetail.AttrState(UnityTool.Find(transRoot, "攻击速度"));

        _箭头_生命 = UnityTool.Find(transRoot, "升级标志-生命").gameObject;
        _箭头_伤害 = UnityTool.Find(transRoot, "升级标志-伤害").gameObject;
        _箭头_攻击速度 = UnityTool.Find(transRoot, "升级标志-攻击速度").gameObject;

        UIEventListener.Get(UnityTool.Find(transRoot, "btnDetailReturn").gameObject).onClick =
            delegate(GameObject btn)
            {
                Hide();
            };

    }

    // 强行关闭
    public override void Hide()
    {
        // After this _form is null, which lets Init rebuild the panel and makes any pending
        // delayed action return early.
        if (_form != null)
        {
            RPGApp.Update200Event -= Update;
            UnityEngine.Object.Destroy(_form.form.gameObject);
            _form = null;
        }
    }

    /// <summary>
    /// Blinks on every tick, with no readiness check.
    /// </summary>
    void Update()
    {
        bool value = !_生命.showUp;
        _生命.showUp = value;
        _伤害.showUp = value;
        _攻击速度.showUp = value;
    }
}
