using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public abstract class RunTimeClient : SKY.RunTime
    {
        protected float _time;
        protected float _deltaTime;
        protected abstract void UpdateTime();
    }
}
