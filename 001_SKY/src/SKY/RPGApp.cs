using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class RPGApp
    {
        public static event Action UpdateEvent;
        public static event Action Update200Event;
        public static Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
    }
}
