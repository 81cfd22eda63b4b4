/*
 * Runs a monster formation. Init turns each point of a TeamPoint into a PhalanxLink slot and sizes
 * the formation from how far those points spread. CreateMonster spawns a monster at a slot and
 * gives it a follow action. The slot then reports back through OnAdd and OnDel, and dying monsters
 * report through OnDie, which keeps the member list current. A coroutine destroys the formation
 * once it has stayed empty for a while.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SKY;

public class Phalanx : TokenAi
{
    private TablePhalanx _table;
    private List<Monster> _monster;
    private GameObject _teamObj;
    private TeamPoint _teamPoint;
    private List<PhalanxLink> _teamPointList;
    private float _radius;
    private double _harmSecond;
    private float _speedFollow;
    //-------------------------
    private float _createMonsterTime;
    /// <summary>
    /// Seconds on _runTime since _createMonsterTime was stamped in Init; CheckOver waits until this
    /// passes 2 before an empty formation counts toward removal.
    /// </summary>
    public float lastCreateMonsterTime { get { return _runTime.time - _createMonsterTime; } }
    //-------------------------
    private float _createTime;
    public float createTime { get { return _runTime.time - _createTime; } }
    //------------------------
    public float speedFollow { get { return _speedFollow; } set { _speedFollow = value; } }
    //-----------------------
    public double harmSecond { get { return _harmSecond; } }
    //-----------------------
    //获得怪物数量
    public int monsterCount { get { return _monster.Count; } }
    public Monster GetMonster(int i)
    {
        return _monster[i];
    }
    //----------------------
    public Monster FindMonster(string key)
    {
        TableMonster t = TableRecordTemplate<TableMonster, string>.Get(key);
        if (t == null)
            return null;
        for (int i = 0; i < _monster.Count; i++)
        {
            // Matching is by table record identity, so with several monsters of the same key the
            // first in list order is returned; destroyed entries are skipped.
            if (_monster[i] && _monster[i].table == t)
                return _monster[i];
        }
        return null;
    }
    //-----------------------
    //获得阵法原始数据
    public TablePhalanx table { get { return _table; } }
    //-----------------------
    public void Init(TablePhalanx t, GameObject teamObj, TeamPoint tp)
    {
        _table = t;
        _monster = new List<Monster>();
        _trans = transform;
        _teamPoint = tp;
        _teamObj = teamObj;
        // The formation's animation token runs on the team object, not on this component's object.
        if (_table.aniToken != null)
            _table.aniToken.Exec(teamObj, null);
        _speedFollow = _table.speedFollow;
        _attr = new AttrData(26u);
        _monster = new List<Monster>();

        List<Transform> allList = _teamPoint.allTransform;
        _radius = 0;
        _teamPointList = new List<PhalanxLink>(allList.Count);
        for (int i = 0; i < allList.Count; i++)
        {
            // Each point gains a fresh PhalanxLink, and its Init strips the point's renderer,
            // collider and mesh filter, so the points only mark positions.
            PhalanxLink p = allList[i].gameObject.AddComponent<PhalanxLink>();
            p.Init(this);
            _radius = Mathf.Max(_radius, p.trans.localPosition.magnitude);
            _teamPointList.Add(p);
        }
        // Radius is half the largest local distance of any point from the formation root; for
        // example, points at 2 and 6 units give 6 * 0.5 = 3.
        _radius = _radius * 0.5f;

        // Both timers start here, so createTime and lastCreateMonsterTime count from Init.
        _createMonsterTime = _createTime = _runTime.time;
        _harmSecond = 0;

        StartCoroutine(CheckOver());
    }
    /// <summary>
    /// Polls every 0.5 s. The counter rises only while the formation is empty and more than 2 s
    /// have passed since the creation stamp, and any other poll resets it. Six such polls in a row
    /// (about 3 s) destroy the GameObject 0.1 s later and end the loop.
    /// </summary>
    private IEnumerator CheckOver()
    {
        int delCount = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (_monster.Count == 0 && lastCreateMonsterTime > 2)
            {
                delCount++;
                if (delCount >= 6)
                {
                    GameObject.Destroy(gameObject, 0.1f);
                    break;
                }
            }
            else
            {
                delCount = 0;
            }
        }
    }
    //----------------------
    public override float radius { get { return _radius; } }
    //-------------------------
    public void RandomShuffle(string teamType)
    {
        // An unknown teamType (-1) shuffles the full slot list; otherwise the named team's
        // transform array is shuffled in place, which changes the order GetTeam later returns for
        // that team.
        int index = _teamPoint.IndexOf(teamType);
        if (index == -1)
        {
            ArrayTool.RandomShuffle(_teamPointList, 0, 0);
        }
        else
        {
            Transform[] trans = _teamPoint.team[index].trans;
            ArrayTool.RandomShuffle(trans, 0, 0);
        }
    }
    //--------------------
    public List<PhalanxLink> GetTeam(string teamType, bool isEmpty)
    {
        // isEmpty true collects slots that have never linked a monster, and false collects those
        // that have linked one at least once; order follows the list or array that RandomShuffle
        // may have permuted.
        List<PhalanxLink> ret = new List<PhalanxLink>();
        int index = _teamPoint.IndexOf(teamType);
        if (index == -1)
        {
            for (int i = 0; i < _teamPointList.Count; i++)
            {
                if (_teamPointList[i].isEmpty == isEmpty)
                    ret.Add(_teamPointList[i]);
            }
        }
        else
        {
            Transform[] trans = _teamPoint.team[index].trans;
            for (int i = 0; i < trans.Length; i++)
            {
                PhalanxLink p = trans[i].gameObject.GetComponent<PhalanxLink>();
                if (p.isEmpty == isEmpty)
                    ret.Add(p);
            }
        }
        return ret;
    }
    //---------------------
    public void ForEach(Action<Monster> func)
    {
        Monster m;
        for (int i = 0; i < _monster.Count; i++)
        {
            m = _monster[i];
            if (m)
                func(m);
        }
    }
    //-------------------------
    public Monster CreateMonster(string keyMonster, PhalanxLink follow)
    {
        // Returns null when no task table is loaded or the key is unknown. The new monster joins
        // _monster through follow.LinkMonster calling OnAdd, not directly here.
        if (GameTask.table == null)
            return null;
        TableMonster info = TableRecordTemplate<TableMonster, string>.Get(keyMonster);
        if (info == null)
            return null;
        Vector3 pos = follow.trans.position;
        Monster monster = info.Create(pos, true, true);
        if (monster != null)
        {
            monster.phalanxCreate = this;
            follow.LinkMonster(monster);
            monster.SwitchAction(new ActionFollowPhalanx(follow), true);
        }
        return monster;
    }
    //----------------------
    public void OnDel(Monster m)
    {
        //删除的时候仅仅是去掉索引
        _monster.Remove(m);
    }
    /// <summary>
    /// Called by PhalanxLink.LinkMonster; there is no duplicate check.
    /// </summary>
    public void OnAdd(Monster m)
    {
        _monster.Add(m);
    }
    public void OnDie(Monster m)
    {
        _monster.Remove(m);
        // The drop and the die token fire only when the last member dies, with that monster as the
        // source.
        if (_monster.Count == 0)
        {
            GameTask.I().OnDrop(m, false);
            if (_table.dieToken != null)
                _table.dieToken.Exec(m, null);
        }
    }
}
