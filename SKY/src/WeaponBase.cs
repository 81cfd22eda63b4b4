using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 对象的武器 (MonsterObj.weapon)
/// </summary>
public class WeaponBase
{
}
