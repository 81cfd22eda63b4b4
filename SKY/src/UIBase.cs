using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// A form of the game's UI over its NGUI form: shown and hidden with the form's object.
public class UIBase : GuiFormBase
{
    protected NGuiForm _form;
    public NGuiForm form { get { return _form; } }
    public Transform formTrans { get { return _form.form; } }
    public bool isShow { get { return _form != null && _form.isShow; } }

    public override void Show()
    {
        _form.isShow = true;
    }

    public override void Hide()
    {
        _form.isShow = false;
    }
}
