using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class WayRand
{
    public void GetRandWay(int count, List<int> result) { throw new NotImplementedException(); }
}
