using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenHitBack : SKY.Token
{
}

public class TokenHitDizzy : SKY.Token
{
}

public class TokenHitScript : SKY.Token
{
}

public class TokenHitScale : SKY.Token
{
}
