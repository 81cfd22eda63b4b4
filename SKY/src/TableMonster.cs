using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// 怪物表: model 为 Resources 下的模型, 没有模型的是脚本怪 (ScriptAi); ai 为AI脚本
/// </summary>
public class TableMonster : SKY.TableRecordTemplate<TableMonster, string>
{
    public string model;
    public double hp;
    public float speed;
    public double harmSecond;
    public string ai;
    public string[] followEffect;
    public AngleObj angleObj;

    protected override void OnLoad()
    {
        angleObj = AngleObj.model;
    }

    // 没有这个怪物时为 null
    public static Monster Create(string id, Vector3 pos, bool isEnemy)
    {
        TableMonster t = Get(id);
        return t == null ? null : t.Create(pos, isEnemy, false);
    }

    /// <summary>
    /// The monster at pos under the monster root (the friend root when not an enemy).
    /// isPhalanx: a formation leads it, so it does not walk its own lane.
    /// </summary>
    public Monster Create(Vector3 pos, bool isEnemy, bool isPhalanx)
    {
        GameObject go = string.IsNullOrEmpty(model) ? new GameObject() : UnityTool.LoadPrefab(model);
        go.name = id;
        go.transform.parent = isEnemy ? Scene.monsterRoot : Scene.friendRoot;
        go.transform.position = pos;
        if (string.IsNullOrEmpty(model))
        {
            ScriptAi s = go.AddComponent<ScriptAi>();
            s.InitScript(this, isEnemy);
            return s;
        }
        Monster m = go.AddComponent<Monster>();
        m.Init(this, isEnemy, isPhalanx);
        return m;
    }
}
