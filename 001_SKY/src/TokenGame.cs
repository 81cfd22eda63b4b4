using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenGame
{
    public static TokenGame I() { throw new NotImplementedException(); }
    public bool Regedit(TokenBase token, string type) { throw new NotImplementedException(); }
    public TokenBase Parse(string text) { throw new NotImplementedException(); }
    public string helpText() { throw new NotImplementedException(); }
}
