using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class AiBase
{
    public MonsterObj owner { get; set; }
    public void Start() { throw new NotImplementedException(); }
    public void OnComplete(ActionBase action) { throw new NotImplementedException(); }
}
