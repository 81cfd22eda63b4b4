using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class TeamPoint
{
    public TeamPoint.TeamData[] team;
    public List<Transform> allTransform { get; }
    public int IndexOf(string teamType) { throw new NotImplementedException(); }
    public class TeamData
    {
        public Transform[] trans;
    }
}
