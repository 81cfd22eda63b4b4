using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenAi : MonsterObj
{
    // the script the object runs (its AI script, set as it starts); 脚本结束 clears it, which ends that script
    public TokenScript aiScript { get; set; }
}
