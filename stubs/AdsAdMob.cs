// Stand-in for the ad service (rewarded ads): ShowAds answers "not watched"; only a test's own call sets watched.
using System;

public class AdsAdMob
{
    static AdsAdMob _instance = new AdsAdMob();
    public static AdsAdMob I() { return _instance; }

    public bool watched;

    public void ShowAds(Action<bool> onResult)
    {
        onResult(watched);
    }
}
