using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenRangeState : SKY.Token
{
}

public class TokenBomb : SKY.Token
{
}

public class TokenBlackHole : SKY.Token
{
}

public class TokenAllState : SKY.Token
{
}

public class TokenAllHP : SKY.Token
{
}

public class TokenBatteryStar : SKY.Token
{
}

public class TokenCreateTeamRandTarget : SKY.Token
{
}

public class TokenCreateBowTeam : SKY.Token
{
}

public class TokenCreateTeamScript : SKY.Token
{
}

public class TokenCreateMonster : SKY.Token
{
}

public class TokenCreatePhalanxRandTarget : SKY.Token
{
}

public class TokenBossAction : SKY.Token
{
}

public class TokenBossExec : SKY.Token
{
}

public class TokenBossTimeScript : SKY.Token
{
}

public class TokenUseCard : SKY.Token
{
}

public class TokenBossActionScript : SKY.Token
{
}

public class TokenBossFallMonster : SKY.Token
{
}

public class TokenDelMonster : SKY.Token
{
}

public class TokenDelPhalanx : SKY.Token
{
}

public class TokenDropFunc : SKY.Token
{
}

public class TokenAiSleep : SKY.Token
{
}
