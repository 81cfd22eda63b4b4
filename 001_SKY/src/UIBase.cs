using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class UIBase : GuiFormBase
{
    protected NGuiForm _form;
    public NGuiForm form { get; }
    public Transform formTrans { get; }
    public bool isShow { get; }
}
