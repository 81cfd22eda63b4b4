// Stand-in for the ad service (rewarded ads): ShowAds answers "not watched".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsAdMob
{
    public static AdsAdMob I() { throw new NotImplementedException(); }
    public void ShowAds(Action<bool> onResult) { throw new NotImplementedException(); }
}
