using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public struct EncryptInt
{
    public static implicit operator EncryptInt(int value) { throw new NotImplementedException(); }
    public static implicit operator int(EncryptInt value) { throw new NotImplementedException(); }
}
