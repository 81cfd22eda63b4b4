using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenAi : MonsterObj
{
    public TokenScript aiScript { get; set; }
}
