using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenPhalanxCreate : SKY.Token
{
}

public class TokenPhalanxMove : SKY.Token
{
}

public class TokenPhalanxRandTarget : SKY.Token
{
}

public class TokenBossEnterPhalanx : SKY.Token
{
}

public class TokenPhalanxRandom : SKY.Token
{
}

public class TokenPhalanxChangeAI : SKY.Token
{
}

public class TokenPhalanxWaitMonsterIdle : SKY.Token
{
}

public class TokenBossOutPhalanx : SKY.Token
{
}

public class TokenBossHPShare : SKY.Token
{
}

public class TokenAlwaySpeed : SKY.Token
{
}
