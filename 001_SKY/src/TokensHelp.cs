using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenFightHelpBase : SKY.Token
{
}

public class TokenFightHelpEnter : SKY.Token
{
}

public class TokenFightHelpClickBox : SKY.Token
{
}

public class TokenFightHelpBattery : SKY.Token
{
}

public class TokenFightHelpBoss : SKY.Token
{
}

public class TokenFightHelpDelBattery : SKY.Token
{
}

public class TokenFightHelpBossTalk : SKY.Token
{
}
