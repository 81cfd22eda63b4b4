/*
 * Confirmation dialog: Show places the form at the snap transform, sets the message and stores the
 * two callbacks, and the Ok or Close button runs its callback, if any, then hides the form.
 */
using System;
using UnityEngine;
using SKY;

public class UISure:UIBase
{
    Action _callBackYes;
    Action _callBackCancel;
    UILabel _Text;
    public UISure()
    {
       _form = NGuiForm.FindForm("Sure");
       _form.form.transform.localPosition = new Vector3(0, 0, -1000);

       _Text = _form.Find("Text").GetComponent<UILabel>();

       UIButton Ok = _form.Find("btnOk").GetComponent<UIButton>();
       UIEventListener.Get(Ok.gameObject).onClick = delegate(GameObject btn)
       {
           if (_callBackYes != null)
           {
               _callBackYes();
           }
           _form.isShow = false;
       };

       UIButton Close = _form.Find("btnClose").GetComponent<UIButton>();
       UIEventListener.Get(Close.gameObject).onClick = delegate(GameObject btn)
       {
           if (_callBackCancel != null)
           {
               _callBackCancel();
           }
           _form.isShow = false;
       };
    }
    static public UISure I()
    {
        return Singleton<UISure>.Instance;
    }
    public void Show(Transform snap, string text, Action actOk = null, Action actCancel = null)
    {
        _form.form.position = snap.position;
        Vector3 pos = _form.form.localPosition;
        // After moving to the snap's world position, only local x is clamped; local x 220 becomes
        // 150 while y keeps its value.
        pos.x = Mathf.Clamp(pos.x, -150, 150);
        _form.form.localPosition = pos;
        this._Text.text = text;        
        _form.isShow = true;

        // Both callbacks are replaced on every Show, so a null argument clears one left from an
        // earlier call.
        _callBackYes = actOk;
        _callBackCancel = actCancel;

    }
}
