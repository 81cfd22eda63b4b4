using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenCreateChild : SKY.Token
{
}

public class TokenChildFire : SKY.Token
{
}

public class TokenChildDummyEffect : SKY.Token
{
}

public class TokenCreateHitPart : SKY.Token
{
}
