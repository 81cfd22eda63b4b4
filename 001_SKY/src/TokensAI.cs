using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ActionFreeCure : ActionBase
{
}

public class ActionFreeAttack : ActionBase
{
}

public class ActionBatteryUp : ActionBase
{
}

public class ActionNoFire : ActionBase
{
}

public class TokenAiFlash : SKY.Token
{
}

public class TokenAiMoveFree : SKY.Token
{
}

public class TokenAiMoveFall : SKY.Token
{
}

public class TokenAiFollowBoss : SKY.Token
{
}

public class TokenAiCure : SKY.Token
{
}

public class TokenAiAddGear : SKY.Token
{
}
