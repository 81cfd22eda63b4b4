/*
 * Waiting screen with three hint objects, one visible at a time: Show picks a hint and starts a
 * coroutine on the panel that switches hints every second for ten seconds, and Hide stops it.
 */
using System.Collections;
using UnityEngine;
using SKY;

public class UIWaiting : UIBase
{
    GameObject[] _hit;
    UIPanel _panel;
    public UIWaiting()
    {
        _form = NGuiForm.FindForm("Waiting");
        _form.isShow = false;
        this._form.form.transform.localPosition = new Vector3(0, 0, -1000);
        _panel = _form.form.GetComponent<UIPanel>();
        
        _hit = new GameObject[3];
        for (int i = 0; i < _hit.Length; ++i )
        {
            _hit[i] = _form.Find(string.Format("hint{0}", i + 1)).gameObject;
        }
    }
    static public UIWaiting I()
    {
        return Singleton<UIWaiting>.Instance;
    }
    public override void Show()
    {
        // A second Show while visible is ignored, so no extra coroutine starts.
        if (isShow)
        {
            return;
        }
        base.Show();
        Next();
        this._panel.StartCoroutine(OnShow());
    }
    public override void Hide()
    {
        // the hints stop with the waiting, and start again with its next Show
        this._panel.StopAllCoroutines();
        base.Hide();
    }
    int _index = -1;
    void Next()
    {
        // In the first game hints cycle in order 0, 1, 2, 0 and so on; otherwise Maths.Rand picks
        // the index.
        if (App.I().isFirstGame)
        {
            ++_index;
            if (_index >= _hit.Length)
            {
                _index = 0;
            }
        }
        else
        {
            _index = SKY.Maths.Rand(0, _hit.Length);
        }
        for (int i = 0; i < _hit.Length; ++i)
        {
            _hit[i].SetActive(i == _index);
        }
    }
    IEnumerator OnShow()
    {
        // After ten changes the last hint stays until Hide.
        const int TIME = 10;
        for (int i = 0; i < TIME; ++i)
        {
            yield return new WaitForSeconds(1);
            Next();
        }
    }
}
