/*
 * Keeps an int XORed with a key drawn at each conversion; reading XORs with the same key again,
 * since value ^ key ^ key equals value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 加密的整数: 内存里存的是与随机键异或后的值, 默认值为 0
/// </summary>
public struct EncryptInt
{
    int _value;
    int _key;

    public static implicit operator EncryptInt(int value)
    {
        EncryptInt e;
        // A fresh key for every assignment, from 1 up to below int.MaxValue.
        e._key = UnityEngine.Random.Range(1, int.MaxValue);
        e._value = value ^ e._key;
        return e;
    }

    public static implicit operator int(EncryptInt value)
    {
        return value._value ^ value._key;
    }
}
