using SKY;
using System;
using UnityEngine;

/// <summary>
/// Black screen that closes on a tap and runs an optional callback.
/// </summary>
public class UIBlack : UIBase
{
    private Action _closeFunc = null;

    public UIBlack()
    {
        _form = NGuiForm.FindForm("Black");
        _form.isShow = false;

        UIEventListener.Get(_form.Find("btnAnykey").gameObject).onClick = delegate (GameObject btn)
        {
            // The form hides and the callback is cleared before it runs at most once, so a callback
            // that calls Show again keeps its own callback and the form shown.
            Action closeFunc = _closeFunc;
            _closeFunc = null;
            Hide();
            if (closeFunc != null)
            {
                closeFunc();
            }
        };
    }

    public static UIBlack I()
    {
        return Singleton<UIBlack>.Instance;
    }

    /// <summary>
    /// Calling Show again replaces a pending callback without running it.
    /// </summary>
    public void Show(Action closeFunc = null)
    {
        _closeFunc = closeFunc;
        _form.isShow = true;
    }
}
