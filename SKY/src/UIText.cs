/*
 * Toast message form: ScreenText shows either a text label sized to its contents or, for any price
 * kind other than Max, the matching price icon, and OnUpdate hides it three seconds later by
 * RealTime, which keeps counting while timeScale is 0.
 */
using UnityEngine;
using SKY;

public class UIText : UIBase
{
    public UIText()
    {
        _form = NGuiForm.FindForm("Text");
        _form.form.transform.localPosition = new Vector3(0f, 0f, -100f);

        _lblText = _form.Find("Label").GetComponent<UILabel>();
        _bkg = _form.Find("Sprite").GetComponent<UISprite>();
        _priceObj = _form.Find("Price").gameObject;
        _textObj = _lblText.transform.parent.gameObject;
        _form.isShow = false;
    }
    static public UIText I()
    {
        return Singleton<UIText>.Instance;
    }

    float _time;
    public void ScreenText(string text, UIPrice.Kind kind = UIPrice.Kind.Max)
    {
        _time = RealTime.time + 3;
        // Hiding then showing restarts the form even when a toast is already up.
        _form.isShow = false;
        _form.isShow = true;
        _priceObj.SetActive(kind != UIPrice.Kind.Max);
        _textObj.SetActive(_priceObj.activeSelf == false);

        if (_priceObj.activeSelf)
        {
            _priceObj.transform.position = Vector3.zero;
            _priceObj.transform.ForChild(delegate(Transform t)
            {
                t.gameObject.SetActive(false);
            });
            // The price child to enable is found by the kind's enum name.
            UnityTool.Find(_priceObj.transform, kind.ToString()).gameObject.SetActive(true);
        }
        if (_textObj.activeSelf)
        {
            this._lblText.text = text;
            _lblText.MakePixelPerfect();
            // The background pads the label by 30 in width and 20 in height, so a 200x40 label
            // gets a 230x60 sprite.
            _bkg.width = _lblText.width + 30;
            _bkg.height = _lblText.height + 20;
        }
    }

    UILabel _lblText;
    UISprite _bkg;
    GameObject _textObj;
    GameObject _priceObj;
    
    public void OnUpdate()
    {
        if (_form.isShow == false)
        {
            return;
        }
        if (_time > 0 && RealTime.time >= _time)
        {
            _form.isShow = false;
            _time = 0;
        }
    }
}
