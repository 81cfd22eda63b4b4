/*
 * Parses a list of attribute changes into three parallel lists (attribute, operator, formula) of
 * equal length, one entry per non-empty part. CalcAttr then applies them in order to an AttrData,
 * evaluating each formula with the param's level, so later parts see the results of earlier ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 属性改变: "名称+公式;名称*公式;名称=公式", 名称为 Attr 的名字, 依次加, 乘或设为公式的值
/// </summary>
public class AttrValue
{
    List<Attr> _attr = new List<Attr>();
    List<char> _op = new List<char>();
    List<Express> _value = new List<Express>();

    // 表的字段读取
    public static AttrValue Parse(string text)
    {
        AttrValue ret = new AttrValue();
        foreach (string part in text.Split(';'))
        {
            if (part.Trim() == "") continue;
            // The first operator character splits name from formula, so "HP=-5" splits at '=' and
            // the formula is "-5"; '-' is accepted too.
            int i = part.IndexOfAny(new[] { '+', '-', '*', '=' });
            ret._attr.Add((Attr)Enum.Parse(typeof(Attr), part.Substring(0, i).Trim()));
            ret._op.Add(part[i]);
            ret._value.Add(Read(part.Substring(i + 1)));
        }
        return ret;
    }

    // 空文本为null, 计算为0
    public static Express Read(string text)
    {
        return string.IsNullOrWhiteSpace(text) ? null : new Express(text);
    }

    public static double Calc(Express express)
    {
        return Express.CalcExpress(express);
    }

    // 公式中的level取param的等级
    public static double Calc(Express express, AttrParam param)
    {
        // A null formula counts as 0, and a null param gives level 0.
        return express == null ? 0 : express.Calc(param == null ? 0 : param.level);
    }

    // 没有属性改变时不变
    public static void CalcAttr(AttrValue attr, MonsterObj m)
    {
        // The object's own attributes, with no attacker and level 0.
        if (attr != null) attr.CalcAttr(m.attr, new AttrParam(m, null, 0));
    }

    public void CalcAttr(AttrData attr, AttrParam param)
    {
        for (int i = 0; i < _attr.Count; i++)
        {
            double v = Calc(_value[i], param);
            // Order matters: "HP+10;HP*2" on HP 5 gives 30, while "HP*2;HP+10" gives 20.
            switch (_op[i])
            {
                case '+': attr.set(_attr[i], attr.get(_attr[i]) + v); break;
                case '-': attr.set(_attr[i], attr.get(_attr[i]) - v); break;
                case '*': attr.set(_attr[i], attr.get(_attr[i]) * v); break;
                // Any other operator (from Parse only '=') replaces the value.
                default: attr.set(_attr[i], v); break;
            }
        }
    }
}
