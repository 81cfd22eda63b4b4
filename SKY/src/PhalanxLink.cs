/*
 * Marks one slot of a Phalanx. It holds the monster currently bound to the slot and counts how
 * many monsters were ever bound. It passes monster creation on to its Phalanx.
 */
using System;
using UnityEngine;

public class PhalanxLink : MonoBehaviour
{
    private Phalanx _phalanx;
    private Transform _trans;
    private Monster _monster;
    private int _createCount;
    //---------------------
    public Transform trans { get { return _trans; } }
    //---------------------
    //星怪
    public Monster monster { get { return _monster; } }
    //--------------------
    //阵法
    public Phalanx phalanx { get { return _phalanx; } }
    //-------------------------
    //是否从未创建过怪物
    public bool isEmpty { get { return _createCount == 0; } }
    //--------------------------
    public void LinkMonster(Monster m)
    {
        // Passing null unbinds: the old monster leaves the phalanx list and its teamLink is
        // cleared, but _createCount is kept, so isEmpty stays false once anything has been linked.
        if (m == null)
        {
            if (_monster)
            {
                _phalanx.OnDel(_monster);
                _monster.teamLink = null;
            }
        }
        else
        {
            _phalanx.OnAdd(m);
            m.teamLink = this;
            _createCount++;
        }
        _monster = m;
    }
    //----------------------
    //初始化
    public void Init(Phalanx t)
    {
        _phalanx = t;
        _trans = transform;
        // Removing these leaves the point as a bare position marker with nothing drawn or hit.
        UnityEngine.Object.Destroy(_trans.GetComponent<Renderer>());
        UnityEngine.Object.Destroy(_trans.GetComponent<Collider>());
        UnityEngine.Object.Destroy(_trans.GetComponent<MeshFilter>());
        _createCount = 0;
        _monster = null;
    }
    //----------------------
    //创建怪物
    public Monster CreateMonster(string keyMonster)
    {
        return _phalanx.CreateMonster(keyMonster, this);
    }
}
