using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class Pair<T1, T2>
    {
        public T1 first;
        public T2 second;
        public Pair(T1 first, T2 second) { throw new NotImplementedException(); }
    }
}
