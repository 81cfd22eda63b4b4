/*
 * Names the four screen edges, numbered from zero in the order left, right, top, bottom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public enum ScreenFrame
{
    Left = 0,
    Right = 1,
    Top = 2,
    Bottom = 3,
}
