using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

/// <summary>
/// A dropped item on the field (layer 13): a tap runs its table's token once with this item as
/// the attribute owner, then the item goes.
/// </summary>
public class Item : MonsterObj
{
    TableItem _table;

    public string card { get { return _table.card; } }
    public TableBattery batteryTable { get { return _table.battery; } }

    public static Item Create(TableItem table, Vector3 pos)
    {
        GameObject obj = UnityTool.LoadPrefab(table.model, Scene.itemRoot, Vector3.zero, Vector3.one);
        pos.z = Define.ITEM_Z;
        obj.transform.position = pos;
        obj.SetLayer(Define.layerItem);
        Define.AddBox(obj, false);
        Item item = obj.AddComponent<Item>();
        item._table = table;
        return item;
    }

    public void MouseClick()
    {
        // a held touch clicks every frame: only the first one collects
        if (_isDied)
            return;
        _isDied = true;
        if (_table.token != null)
            _table.token.Exec(_obj, new AttrParam(this, null, 0));
        // the money token's fly animation takes 0.3 s
        Destroy(_obj, 0.3f);
    }
}
