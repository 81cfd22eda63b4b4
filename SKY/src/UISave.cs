/*
 * Loads the player's save from UserSave's player section into a PlayerSave, using config defaults
 * for money, diamonds, hero and batteries. OnChange writes every field back in the same text forms
 * the constructor parses. Battery records hold only a first-level name and a level, and GetTable
 * turns them into the current table by following next links. SetSelect saves immediately through
 * I().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 玩家的存档, 存在 UserSave 的 [player] 段: money, rmb, maxWave, hero (选中的英雄), heroes,
/// batteries ("名称,等级,碎片,选中" 以 ';' 连接). 没有存档时从 config 的 [存档] 段开始
/// </summary>
public class UISave
{
    public const int SELECT_MAX = 6;    // 上阵炮台最多一个台座一个
    static UISave _save;
    UserSave _user;
    PlayerSave _player = new PlayerSave();

    // 换了存档目录就重新读
    public static UISave I()
    {
        // A new UISave is built whenever the current UserSave is a different instance. Any
        // PlayerSave obtained earlier then stops being the one I() returns and writes.
        if (_save == null || _save._user != UserSave.I()) _save = new UISave(UserSave.I());
        return _save;
    }

    UISave(UserSave user)
    {
        _user = user;
        Config def = Config.I();
        _player.money = StringTool.ToInt(Read("money", def.Read("存档", "金币")));
        _player.rmb = StringTool.ToInt(Read("rmb", def.Read("存档", "钻石")));
        _player.maxWave = StringTool.ToInt(Read("maxWave", "0"));
        _player.hero = Read("hero", def.Read("存档", "英雄"));
        foreach (string name in Read("heroes", _player.hero).Split(','))
        {
            if (name != "") _player.heroes.Add(new Hero { name = name });
        }
        // The starting batteries are used only when Read yields null. An empty string splits into
        // one line with one field, which fails the four-field check, so it loads no batteries.
        string batteries = Read("batteries", null);
        if (batteries == null)
        {
            // 新存档: 送的炮台已解锁并上阵
            foreach (string name in def.Read("存档", "炮台", "").Split(','))
            {
                if (name != "") _player.batteries.Add(new Battery { name = name, level = 0, isSelect = true });
            }
        }
        else
        {
            foreach (string line in batteries.Split(';'))
            {
                string[] p = line.Split(',');
                // For example, "b1,2,5,1" loads level 2 with 5 pieces, selected. A line with any
                // other number of fields is dropped.
                if (p.Length == 4) _player.batteries.Add(new Battery { name = p[0], level = StringTool.ToInt(p[1]), piece = StringTool.ToInt(p[2]), isSelect = p[3] == "1" });
            }
        }
    }

    string Read(string key, string def)
    {
        return _user.Read("player", key, def);
    }

    public UISave.PlayerSave player { get { return _player; } }

    // 存盘
    public void OnChange()
    {
        _user.Write("player", "money", _player.money.ToString());
        _user.Write("player", "rmb", _player.rmb.ToString());
        _user.Write("player", "maxWave", _player.maxWave.ToString());
        _user.Write("player", "hero", _player.hero);
        _user.Write("player", "heroes", string.Join(",", _player.heroes.ConvertAll(h => h.name)));
        // This writes the same name,level,piece,1-or-0 form joined by ';' that the constructor
        // reads back.
        _user.Write("player", "batteries", string.Join(";", _player.batteries.ConvertAll(b => b.name + "," + b.level + "," + b.piece + "," + (b.isSelect ? 1 : 0))));
    }

    /// <summary>
    /// A new game with this hero: its skill tree from the default skill; the fight's skill panel
    /// hands the weapon of its best skill to the player.
    /// </summary>
    public void OnNewPlayer(TableHero table)
    {
        UISkill.I().OnChangeSkill(table);
    }

    // 有能解锁或升级的炮台
    public bool hasNewBattery()
    {
        foreach (Battery b in _player.batteries)
        {
            // A locked battery is tested against GetTableMax of its first-level table, an unlocked
            // one against its current table. The first battery that isLeaveUp accepts ends the
            // search.
            TableBattery t = b.isLock() ? b.GetTable().GetTableMax() : b.GetTable();
            if (t.isLeaveUp(b)) return true;
        }
        return false;
    }

    /// <summary>
    /// 存档的炮台: name 为第一级的编号, level 为 -1 时未解锁
    /// </summary>
    public class Battery
    {
        public string name;
        public int level;
        public int piece;
        public bool isSelect;

        public bool isLock() { return level < 0; }

        public bool isMaxLevel() { return string.IsNullOrEmpty(GetTable().next); }

        // 上阵已满时不能再选
        public bool SetSelect(bool select)
        {
            // Deselecting always succeeds. Selecting fails for a locked battery or once SELECT_MAX
            // are selected, and that count includes this battery if it is already selected, so
            // re-selecting at the limit returns false.
            if (select && (isLock() || I().player.GetSelectBattery().Count >= SELECT_MAX)) return false;
            isSelect = select;
            I().OnChange();
            return true;
        }

        // 当前等级的表, 未解锁的为第一级
        public TableBattery GetTable()
        {
            TableBattery t = TableBattery.Get(name);
            // For example, level 2 follows next twice. The walk stops at a table with no next, so
            // a level past the chain's end gives the last table, and level -1 or 0 gives the
            // first.
            for (int i = 0; i < level && !string.IsNullOrEmpty(t.next); i++) t = TableBattery.Get(t.next);
            return t;
        }
    }

    public class Hero
    {
        public string name;
    }

    public class PlayerSave
    {
        public int money;
        public int rmb;
        public int maxWave;
        public string hero;
        public List<Hero> heroes = new List<Hero>();
        public List<Battery> batteries = new List<Battery>();

        // level 为 -1 时任何等级
        public UISave.Battery FindBattery(string id, int level)
        {
            return batteries.Find(b => b.name == id && (level == -1 || b.level == level));
        }

        // 加碎片, 没有的炮台先加上未解锁的
        public void AddBattery(string id, int count)
        {
            Battery b = FindBattery(id, -1);
            // A new record starts at level -1, locked and unselected. Nothing here saves, so
            // OnChange must follow.
            if (b == null) batteries.Add(b = new Battery { name = id, level = -1 });
            b.piece += count;
        }

        public List<UISave.Battery> GetSelectBattery()
        {
            return batteries.FindAll(b => b.isSelect);
        }

        public UISave.Hero GetSelectHero()
        {
            return heroes.Find(h => h.name == hero);
        }
    }
}
