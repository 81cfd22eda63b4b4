using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class ListFree<T>
    {
        public T Create() { throw new NotImplementedException(); }
        public void Free(T item) { throw new NotImplementedException(); }
    }
}
