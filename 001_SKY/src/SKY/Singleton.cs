using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class Singleton<T>
    {
        public static T Instance { get; }
    }
}
