/*
 * Hands out monsters from the scene one at a time. Find reloads the list from Scene.FindArray at
 * most once a second and returns one entry per call. CreateList followed by repeated FindNext
 * calls scans a single snapshot for living monsters.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindMonsterArray
{
    private int _findIndex;
    private float _findTime;
    private List<Transform> _findList = new List<Transform>();
    public Monster Find()
    {
        if (Time.time > _findTime)
        {
            _findIndex = 0;
            _findTime = Time.time + 1;
            Scene.I().FindArray(_findList);
        }
        // Reaching the end rewinds to 0 and returns null for that call; a destroyed transform also
        // yields null, so null does not mean the list is exhausted.
        if (_findIndex >= _findList.Count)
            _findIndex = 0;
        else //每次调用都向前推进
        {
            Transform obj = _findList[_findIndex++];

            if (obj)
                return obj.GetComponent<Monster>();
        }
        return null;
    }
    public void CreateList()
    {
        _findIndex = 0;
        Scene.I().FindArray(_findList);
    }
    public Monster FindNext()
    {
        Monster m;
        Transform obj;
        while (_findIndex < _findList.Count)
        {
            obj = _findList[_findIndex];
            if (obj)
            {
                m = obj.GetComponent<Monster>();
                if (m && !m.isDied)
                {
                    ++_findIndex;
                    return m;
                }
            }
            ++_findIndex;
        }
        return null;
    }
}
