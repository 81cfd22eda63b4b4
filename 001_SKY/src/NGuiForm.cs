using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class NGuiForm
{
    public static Transform aniRoot { get; }
    public static NGuiForm FindForm(string name) { throw new NotImplementedException(); }
    public Transform form { get; }
    public bool isShow { get; set; }
    public Transform Find(string name) { throw new NotImplementedException(); }
}
