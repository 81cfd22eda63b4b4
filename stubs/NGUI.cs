// Stand-in for NGUI (the UI widgets and events the game uses): NGUI cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UnityEngine.MonoBehaviour
{
    public int width { get; set; }
    public int height { get; set; }
    public virtual void MakePixelPerfect() { throw new NotImplementedException(); }
}

public class UILabel : UIWidget
{
    public string text { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIButton : UnityEngine.MonoBehaviour
{
}

public class UIGrid : UnityEngine.MonoBehaviour
{
    public bool repositionNow;
    public void Reposition() { throw new NotImplementedException(); }
}

public class UIPanel : UnityEngine.MonoBehaviour
{
}

public class UISlider : UnityEngine.MonoBehaviour
{
    public float value { get; set; }
}

public class UICamera : UnityEngine.MonoBehaviour
{
    public static Camera currentCamera;
    public static Camera mainCamera { get; }
    public static bool isOverUI { get; }
}

public class UIEventListener : UnityEngine.MonoBehaviour
{
    public UIEventListener.VoidDelegate onClick;
    public static UIEventListener Get(GameObject go) { throw new NotImplementedException(); }
    public delegate void VoidDelegate(GameObject go);
}

public class RealTime : UnityEngine.MonoBehaviour
{
    public static float time { get; }
}
