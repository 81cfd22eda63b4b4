using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 特效: the prefab of a TableEffect row under an object of its own. It runs from Ready on
    /// its RunTime and is released after the row's time unless looped.
    /// </summary>
    public class Effect : UnityEngine.MonoBehaviour
    {
        private TableEffect _table;
        private RunTime _runTime;
        private float _timeEnd;
        private EffectTrackOffsetTarget _track;
        private Param _param;

        /// <summary>
        /// Called when the time runs out, before the release.
        /// </summary>
        public Action<Effect> funFinished;

        public TableEffect table { get { return _table; } }
        public Transform trans { get { return transform; } }
        public bool isLoop { get; set; }

        /// <summary>
        /// The effect of id on runTime (null: the game's), or null without such a row.
        /// </summary>
        public static Effect Load(string id, RunTime runTime)
        {
            TableEffect table = string.IsNullOrEmpty(id) ? null : TableEffect.Get(StringTool.ToUInt(id, 0));
            return table == null ? null : Create(table, runTime ?? GameTask.runTime);
        }

        /// <summary>
        /// An effect from text not in the table (the editor's), on real time.
        /// </summary>
        public static Effect Parse(string text)
        {
            TableEffect table = new TableEffect();
            table.name = "";
            table.text = text;
            return Create(table, RealRunTime.TIME);
        }

        private static Effect Create(TableEffect table, RunTime runTime)
        {
            GameObject go = table.prefab == "" ? null : Resources.Load(table.prefab) as GameObject;
            go = go ? (GameObject)Instantiate(go) : new GameObject();
            go.name = "effect " + table.id;
            Effect effect = go.AddComponent<Effect>();
            effect._table = table;
            effect._runTime = runTime;
            effect.enabled = false;
            return effect;
        }

        public void AddTrack(EffectTrackOffsetTarget track, Effect.Param param)
        {
            _track = track;
            _param = param;
        }

        /// <summary>
        /// Starts the time; a track places it at once.
        /// </summary>
        public void Ready()
        {
            _timeEnd = _runTime.time + _table.time;
            enabled = true;
            if (_track != null) _track.Update(trans, _param.target);
        }

        void LateUpdate()
        {
            if (_track != null)
            {
                // 目标没了, 特效也去掉
                if (!_param.target)
                {
                    Release();
                    return;
                }
                _track.Update(trans, _param.target);
            }
            if (!isLoop && _runTime.time >= _timeEnd)
            {
                if (funFinished != null) funFinished(this);
                Release();
            }
        }

        public void Release()
        {
            enabled = false;
            Destroy(gameObject);
        }

        public class Param
        {
            public Transform target;
            public Param(Transform target)
            {
                this.target = target;
            }
        }
    }
}
