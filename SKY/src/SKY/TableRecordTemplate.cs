using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 按编号取记录
    /// </summary>
    public class TableRecordTemplate<T, K> : SKY.TableRecordTemplateBase<T, K> where T : TableRecordTemplate<T, K>, new()
    {
        /// <summary>
        /// The record of key, or null.
        /// </summary>
        public static T Get(K key)
        {
            Load();
            T t;
            _dict.TryGetValue(key, out t);
            return t;
        }

        /// <summary>
        /// The record of key, or the table's first one when there is none.
        /// </summary>
        public static T GetDefault(K key)
        {
            T t = Get(key);
            return t != null || _list.Count == 0 ? t : _list[0];
        }
    }
}
