using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// An item of the flying stage's rows: the ship touching it (MonsterObj.OnTriggerEnter, tag 飞船)
/// runs its table's token once and removes it.
/// </summary>
public class ItemFly : MonsterObj
{
    TableItem _table;

    public static ItemFly Create(TableItem table, Vector3 pos, Transform parent)
    {
        GameObject obj = UnityTool.LoadPrefab(table.model, parent, pos, Vector3.one);
        // the ship's trigger needs a body on one side
        Define.AddBox(obj, true);
        ItemFly item = obj.AddComponent<ItemFly>();
        item._table = table;
        return item;
    }

    public override bool OnHit(MonsterObj obj, float power, MonsterObj hit = null)
    {
        if (_isDied)
            return false;
        _isDied = true;
        if (_table.token != null)
            _table.token.Exec(_obj, new AttrParam(this, obj, 0));
        Destroy(_obj);
        return true;
    }
}
