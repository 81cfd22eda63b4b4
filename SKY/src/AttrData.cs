/*
 * Keeps an object's attributes as doubles in slots indexed by Attr, read as float through the
 * indexer or as double through get.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 属性数组, 下标为 Attr. 新的或 Reset 后全为 0, 只有 MOVE_SCALE 为 1
/// </summary>
public class AttrData
{
    double[] _value;

    public AttrData(uint count)
    {
        _value = new double[count];
        Reset();
    }

    public float this[Attr attr] { get { return (float)_value[(int)attr]; } }

    public double get(Attr attr)
    {
        return _value[(int)attr];
    }

    public void set(Attr attr, double value)
    {
        _value[(int)attr] = value;
    }

    // 不超过 max 属性的值, 如血量不超过血量上限
    public void set(Attr attr, double value, Attr max)
    {
        // Only caps from above: with HP_MAX 100, setting HP to 130 stores 100, while -5 is stored
        // as is.
        _value[(int)attr] = Math.Min(value, _value[(int)max]);
    }

    public void Copy(AttrData src)
    {
        // Copies just the shorter length; extra slots of this array keep their values.
        Array.Copy(src._value, _value, Math.Min(_value.Length, src._value.Length));
    }

    public void Reset()
    {
        Array.Clear(_value, 0, _value.Length);
        _value[(int)Attr.MOVE_SCALE] = 1;
    }

    // 状态算完后: 属性不小于 0
    public void CalcFinal()
    {
        for (int i = 0; i < _value.Length; i++)
        {
            if (_value[i] < 0) _value[i] = 0;
        }
    }
}
