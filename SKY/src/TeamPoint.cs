/*
 * Takes a snapshot of a formation's two-level child hierarchy when constructed. Each direct child
 * of root becomes one TeamData, holding that child's name and its children as points. It also
 * builds a flat list of every point, ordered by team.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 阵形的点: 阵形模型的每个子物体是一队(名字是队的类型), 队的子物体是它的点
/// </summary>
public class TeamPoint
{
    public TeamPoint.TeamData[] team;
    List<Transform> _allTransform = new List<Transform>();

    public TeamPoint(Transform root)
    {
        team = new TeamData[root.childCount];
        for (int i = 0; i < team.Length; i++)
        {
            Transform t = root.GetChild(i);
            team[i] = new TeamData();
            team[i].name = t.name;
            team[i].trans = new Transform[t.childCount];
            for (int j = 0; j < t.childCount; j++) team[i].trans[j] = t.GetChild(j);
            // Points are appended team by team. For example, teams with 3 and 2 points give an
            // allTransform of 5, starting with team 0's points.
            _allTransform.AddRange(team[i].trans);
        }
    }

    public List<Transform> allTransform { get { return _allTransform; } }

    // -1 when no team has this type
    public int IndexOf(string teamType)
    {
        for (int i = 0; i < team.Length; i++)
        {
            if (team[i].name == teamType) return i;
        }
        return -1;
    }

    public class TeamData
    {
        public string name;
        public Transform[] trans;
    }
}
