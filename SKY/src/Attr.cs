/*
 * Each member's number is its slot in AttrData's value array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public enum Attr
{
    HP = 0,
    HP_MAX = 1,
    SHIELD = 2,
    MOVE_SCALE = 3,
    MOVE_SPEED = 4,
    HARM_SENOND = 5,
    POWER = 6,
}
