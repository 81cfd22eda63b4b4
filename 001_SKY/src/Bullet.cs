using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class Bullet : UnityEngine.MonoBehaviour
{
    public bool isColliderHit { get; }
    public void Attack(MonsterObj target) { throw new NotImplementedException(); }
    public void AttackShip() { throw new NotImplementedException(); }
}
