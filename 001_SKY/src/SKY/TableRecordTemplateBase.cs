using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class TableRecordTemplateBase<T, K>
    {
        public K id { get; }
        public static int childCount { get; }
        public static T GetChild(int index) { throw new NotImplementedException(); }
        public static TableRecordTemplateBase<T, K> Table() { throw new NotImplementedException(); }
        public void LoadTable(bool reload, object param) { throw new NotImplementedException(); }
    }
}
