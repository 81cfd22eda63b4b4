using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenBulletSplit : SKY.Token
{
}

public class TokenBulletBomb : SKY.Token
{
}

public class TokenBulletBombRect : SKY.Token
{
}

public class TokenBulletAddState : SKY.Token
{
}

public class TokenBulletAreaState : SKY.Token
{
}

public class TokenBulletScale : SKY.Token
{
}

public class TokenBulletDelayHarm : SKY.Token
{
}

public class TokenBulletOverFlyHome : SKY.Token
{
}

public class TokenBulletAtkModelShow : SKY.Token
{
}

public class TokenLaserScale : SKY.Token
{
}

public class TokenBatterHide : SKY.Token
{
}

public class TokenBulletLightning : SKY.Token
{
}
