/*
 * Holds formation table rows. Create loads the row's model prefab, puts it under the scene team
 * root and attaches a Phalanx component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 阵形表: model 为阵形模型, 它的子物体是各队, 队的子物体是点 (TeamPoint)
/// </summary>
public class TablePhalanx : SKY.TableRecordTemplate<TablePhalanx, string>
{
    public string model;

    // 阵形放在队列根下; 没有这个阵形时为 null
    public static Phalanx Create(string id, Vector3 pos)
    {
        TablePhalanx t = Get(id);
        if (t == null) return null;
        GameObject team = UnityTool.LoadPrefab(t.model);
        team.name = id;
        team.transform.parent = Scene.teamRoot;
        team.transform.position = pos;
        Phalanx p = team.AddComponent<Phalanx>();
        // TeamPoint reads the prefab's child hierarchy here, so the model must already hold its
        // team children and their point children.
        p.Init(t, team, new TeamPoint(team.transform));
        return p;
    }

    public TokenBase aniToken;
    public TokenBase dieToken;
    public float speedFollow;
}
