// Stand-in for NGUI (the UI widgets and events the game uses): NGUI cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UnityEngine.MonoBehaviour
{
    public int width { get; set; }
    public int height { get; set; }
    public Color color = Color.white;
    // sizes the widget from its content (a sprite without an atlas keeps its size)
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    const int _fontSize = 20;   // a glyph's width and a line's height, in pixels
    public string text { get; set; }

    // the longest line's glyphs wide, the lines high
    public override void MakePixelPerfect()
    {
        string[] lines = (text ?? "").Split('\n');
        int longest = 0;
        foreach (string line in lines) longest = Math.Max(longest, line.Length);
        width = longest * _fontSize;
        height = lines.Length * _fontSize;
    }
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

// lays its active children out in a row, a cell apart
public class UIGrid : UnityEngine.MonoBehaviour
{
    public float cellWidth = 200, cellHeight = 200;
    public bool repositionNow;

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(cellWidth * i++, 0, t.localPosition.z);
        }
    }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }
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
    static List<UICamera> _list = new List<UICamera>();
    static bool _overUI;

    // the camera that handled the last event
    public static Camera currentCamera;
    // the first enabled UI camera's camera
    public static Camera mainCamera { get { UICamera c = _list.Find(u => u); return c ? c.GetComponent<Camera>() : null; } }
    // true in the frame where the host clicked a UI object
    public static bool isOverUI { get { return _overUI; } }

    void OnEnable() { _list.RemoveAll(u => !u); _list.Add(this); }
    void OnDisable() { _list.Remove(this); }

    // the host clicks a UI object: when active in the hierarchy, its onClick runs
    public static void Click(GameObject go)
    {
        for (Transform t = go.transform; t; t = t.parent)
            if (!t.gameObject.activeSelf) return;
        _overUI = true;
        Host.frameEvent -= EndFrame;
        Host.frameEvent += EndFrame;
        currentCamera = mainCamera;
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener && listener.onClick != null) listener.onClick(go);
    }

    static void EndFrame(float dt) { _overUI = false; }
}

public class UIEventListener : UnityEngine.MonoBehaviour
{
    public UIEventListener.VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener ? listener : go.AddComponent<UIEventListener>();
    }

    public delegate void VoidDelegate(GameObject go);
}

public class RealTime : UnityEngine.MonoBehaviour
{
    // unscaled seconds
    public static float time { get { return Host.realTime; } }
}
