using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenCreateFriend : SKY.Token
{
}

public class TokenCreateAir : SKY.Token
{
}

public class TokenZoomOutDel : SKY.Token
{
}

public class TokenTogether : SKY.Token
{
}
