using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 应用: the one behaviour that raises the frame events, runs the app's own tokens (the delays
    /// given no manager) and the coroutines that must outlive their caller's object.
    /// </summary>
    public class RPGApp : MonoBehaviour
    {
        public static event Action UpdateEvent;
        public static event Action Update200Event;

        private static RPGApp _app;
        private static TokenIntance _tokenInstance = new TokenIntance();
        private float _time200;

        public static ITokenManage tokenManage { get { return _tokenInstance; } }

        protected virtual void Awake()
        {
            _app = this;
        }

        protected virtual void Update()
        {
            _tokenInstance.OnUpdate();
            if (UpdateEvent != null) UpdateEvent();
            // 每0.2秒, 不受时间缩放
            if (RealTime.time >= _time200)
            {
                _time200 = RealTime.time + 0.2f;
                if (Update200Event != null) Update200Event();
            }
        }

        public static new Coroutine StartCoroutine(IEnumerator routine)
        {
            return ((MonoBehaviour)_app).StartCoroutine(routine);
        }
    }
}
