/*
 * Turns drop lists into items and monsters on the field. The death and box tokens draw one entry
 * per call from a DropList and hand item ids to TokenDropBoxItem.Drop, which looks the id up in
 * the item table and spawns it. TokenDropTaskTime instead stays alive, dropping at random spots on
 * a formula-driven timer until the level table changes. TokenDropCard reuses the death drop but
 * gates it on a GameTask flag, so one success closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// 关卡开始时以null执行一次, 之后每个怪物死亡时以它执行
public class TokenDropTaskDie : SKY.Token
{
    protected DropList _item;
    protected float _rate;

    public override string GetDetail(bool is_name) { return is_name ? "关卡死亡掉落" : "参数:掉落物品,[掉落概率,默认:1]"; }

    public override bool Parse(ParseParam param)
    {
        _item = DropList.Parse(param.ToString(0), 0, true);
        param.Read(ref _rate, 1, 1);
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = sender as MonsterObj;
        // A null sender, as in the level-start call, yields no drop; with _rate 0.25, a roll of
        // 0.3 also gives none.
        if (m == null || Maths.Rand(0f, 1f) >= _rate) return false;
        return TokenDropBoxItem.Drop(_item.CalcOne(), m.trans.position);
    }
}

public class TokenDropTaskTime : SKY.TokenTime
{
    protected DropList _item;
    protected Express _space;
    TableTask _task;
    float _timeNext;

    public override string GetDetail(bool is_name) { return is_name ? "关卡定时掉落" : "参数:掉落物品,间隔时间公式"; }

    public override bool Parse(ParseParam param)
    {
        _item = DropList.Parse(param.ToString(0), 0, true);
        _space = AttrValue.Read(param.ToString(1));
        return true;
    }

    protected override bool Ready(object sender, object e)
    {
        _task = GameTask.table;
        // The first drop comes one interval after Ready, not at once.
        _timeNext = GameTask.runTime.time + (float)AttrValue.Calc(_space);
        return true;
    }

    // 每隔一段时间在场上随机掉落, 到下一关结束
    protected override void Update()
    {
        // Comparing against the table captured in Ready ends this token once another level is
        // loaded.
        if (GameTask.table != _task) { PopSelf(); return; }
        if (GameTask.runTime.time < _timeNext) return;
        // The interval formula is evaluated again for every drop, so the gap may change from one
        // drop to the next.
        _timeNext = GameTask.runTime.time + (float)AttrValue.Calc(_space);
        // Drops land anywhere with x from -4 to 4 and y from -2 to 7.
        TokenDropBoxItem.Drop(_item.CalcOne(), new Vector3(Maths.Rand(-4f, 4f), Maths.Rand(-2f, 7f), 0));
    }
}

public class TokenDropBoxMonster : SKY.Token
{
    protected DropList _monster;
    protected DropList _pos;

    public override string GetDetail(bool is_name) { return is_name ? "掉落宝箱怪" : "参数:宝箱怪物,出生地掉落"; }

    public override bool Parse(ParseParam param)
    {
        _monster = DropList.Parse(param.ToString(0), 0, true);
        _pos = DropList.Parse(param.ToString(1), 0, true);
        return true;
    }

    // 在出生地出现一个宝箱怪
    protected override bool Ready(object sender, object e)
    {
        return TableMonster.Create(_monster.CalcOne(), GameTask.GetCreatePos(_pos.CalcOne()), true) != null;
    }
}

public class TokenDropBoxItem : SKY.Token
{
    protected DropList _item;
    protected Express _count;

    public override string GetDetail(bool is_name) { return is_name ? "掉落宝箱物品" : "参数:物品掉落,数量"; }

    public override bool Parse(ParseParam param)
    {
        _item = DropList.Parse(param.ToString(0), 0, true);
        _count = AttrValue.Read(param.ToString(1));
        return true;
    }

    // 宝箱(发送者)周围散落几个物品
    protected override bool Ready(object sender, object e)
    {
        MonsterObj m = TokenSender.Obj(sender, e);
        if (m == null) return false;
        // A formula result of 0 or below still drops one item, and 2.7 truncates to 2.
        int count = Mathf.Max(1, (int)AttrValue.Calc(_count));
        for (int i = 0; i < count; i++)
        {
            // Each item is scattered up to 1.5 units in x and y around the box; the z offset stays
            // 0.
            Drop(_item.CalcOne(), m.trans.position + new Vector3(Maths.Rand(-1.5f, 1.5f), Maths.Rand(-1.5f, 1.5f)));
        }
        return true;
    }

    // 在pos掉落一个物品, 没有这个物品时为false
    public static bool Drop(string id, Vector3 pos)
    {
        TableItem t = TableRecordTemplate<TableItem, string>.Get(id);
        if (t == null) return false;
        Item.Create(t, pos);
        return true;
    }
}

public class TokenDropCard : TokenDropTaskDie
{
    public override string GetDetail(bool is_name) { return is_name ? "掉落卡牌" : "参数:卡牌掉落,[掉落概率,默认:1]"; }

    // 每关只掉一张卡牌
    protected override bool Ready(object sender, object e)
    {
        // The flag is tested before the base roll and cleared only after a successful drop, so a
        // failed roll leaves the chance open for the next death.
        if (!GameTask.允许掉落卡牌 || !base.Ready(sender, e)) return false;
        GameTask.允许掉落卡牌 = false;
        return true;
    }
}
