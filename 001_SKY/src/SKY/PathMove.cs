using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class PathMove<T>
    {
        protected Func<T, T, float, T> _lerpHandle;
        protected Func<T, T, float> _distanceHandle;
        public float total { get; }
        public void Add(T point) { throw new NotImplementedException(); }
        public void Ready() { throw new NotImplementedException(); }
        public T Lerp(float length) { throw new NotImplementedException(); }
    }
}
