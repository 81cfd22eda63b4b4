using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenDropTaskDie : SKY.Token
{
}

public class TokenDropTaskTime : SKY.Token
{
}

public class TokenDropBoxMonster : SKY.Token
{
}

public class TokenDropBoxItem : SKY.Token
{
}

public class TokenDropCard : SKY.Token
{
}
