using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 随机战道: 六条战道里不重复地取几条
/// </summary>
public class WayRand
{
    List<int> _ways = new List<int>();

    // result is cleared and gets count different lanes (at most all six) in random order
    public void GetRandWay(int count, List<int> result)
    {
        result.Clear();
        _ways.Clear();
        for (int i = 0; i < (int)RunWay.Max; i++) _ways.Add(i);
        ArrayTool.RandomShuffle(_ways, 0, 0);
        for (int i = 0; i < count && i < _ways.Count; i++) result.Add(_ways[i]);
    }
}
