using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// The wave report: what the wave won (coins, diamonds, battery pieces) and its star when the player was not hit.
public class UIFightWave : UIBase
{
    const float SHOW_TIME = 3f;

    WaveItem _waveItem = new WaveItem();
    List<WaveItem> _waves = new List<WaveItem>();
    bool _starIsHarm;

    public UIFightWave()
    {
        _form = NGuiForm.FindForm("FightWave");
        _form.isShow = false;
    }

    public static UIFightWave I()
    {
        return Singleton<UIFightWave>.Instance;
    }

    // the wave being fought
    public UIFightWave.WaveItem waveItem { get { return _waveItem; } }

    // the player was hit in this wave
    public bool starIsHarm
    {
        get { return _starIsHarm; }
        set { _starIsHarm = value; }
    }

    public void NewPlayer()
    {
        _form.isShow = false;
        _starIsHarm = false;
    }

    // a new run of stages: no waves reported yet
    public void Clear()
    {
        _waves.Clear();
        _waveItem = new WaveItem();
    }

    // shows the wave's report for SHOW_TIME real seconds (the game's time stands still), then a new wave starts
    public void Show(int waveNum, Action onOver)
    {
        _form.Find("wave").GetComponent<UILabel>().text = waveNum.ToString();
        UnityTool.FindChild<UILabel>(_form.Find("Money").gameObject, "num").text = _waveItem.money.ToString();
        UnityTool.FindChild<UILabel>(_form.Find("RMB").gameObject, "num").text = _waveItem.rmb.ToString();
        _form.Find("battery").GetComponent<UILabel>().text = _waveItem.batteryText;
        _form.Find("star").gameObject.SetActive(!_starIsHarm);
        _form.isShow = true;
        DelayAction.Exec(SHOW_TIME, () =>
        {
            _form.isShow = false;
            _waves.Add(_waveItem);
            _waveItem = new WaveItem();
            _starIsHarm = false;
            onOver();
        }, RealRunTime.TIME);
    }

    public class WaveItem
    {
        public int money;
        public int rmb;
        Dictionary<string, int> _battery = new Dictionary<string, int>();

        public void AddBattery(string id, int count)
        {
            int n;
            _battery.TryGetValue(id, out n);
            _battery[id] = n + count;
        }

        // "id x count" a line
        public string batteryText
        {
            get
            {
                string s = string.Empty;
                foreach (KeyValuePair<string, int> b in _battery) s += b.Key + " x" + b.Value + "\n";
                return s;
            }
        }
    }
}
