using System;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TokenAniRotate : SKY.Token
{
}

public class TokenAniRotateTarget : SKY.Token
{
}

public class TokenCamerQuake : SKY.Token
{
}

public class TokenTaskSplitMonster : SKY.Token
{
}

public class TokenDrop : SKY.Token
{
}

public class TokenPlayAnimation : SKY.Token
{
}

public class TokenWeaponAttack : SKY.Token
{
}

public class TokenAbsorbGold : SKY.Token
{
}

public class TokenExpelState : SKY.Token
{
}

public class TokenCamerNear : SKY.Token
{
}

public class TokenStateCheck : SKY.Token
{
}

public class TokenSetAi : SKY.Token
{
}

public class TokenChangeModel : SKY.Token
{
}

public class TokenFlashPos : SKY.Token
{
}

public class TokenColliderDie : SKY.Token
{
}

public class TokenBullet : SKY.Token
{
}

public class TokenAddHp : SKY.Token
{
}

public class TokenShowBossHp : SKY.Token
{
}

public class TokenBatteryNoFire : SKY.Token
{
}

public class TokenBatteryNoHarm : SKY.Token
{
}

public class TokenExecScrip : SKY.Token
{
}

public class TokenBatteryEffect : SKY.Token
{
}

public class TokenFireLoop : SKY.Token
{
}
