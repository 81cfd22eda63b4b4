using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class AttrData
{
    public AttrData(uint count) { throw new NotImplementedException(); }
    public float this[Attr attr] { get { throw new NotImplementedException(); } }
    public double get(Attr attr) { throw new NotImplementedException(); }
    public void set(Attr attr, double value) { throw new NotImplementedException(); }
    public void set(Attr attr, double value, Attr max) { throw new NotImplementedException(); }
    public void Copy(AttrData src) { throw new NotImplementedException(); }
    public void Reset() { throw new NotImplementedException(); }
    public void CalcFinal() { throw new NotImplementedException(); }
}
