using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class TableRecordTemplate<T, K> : SKY.TableRecordTemplateBase<T, K>
    {
        public static T Get(K key) { throw new NotImplementedException(); }
        public static T GetDefault(K key) { throw new NotImplementedException(); }
    }
}
