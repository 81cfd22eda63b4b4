/*
 * Holds one shared instance, reached through I(), whose var dictionary stores named values for
 * drop parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 掉落解析的变量, 每关开始时清空
    /// </summary>
    public class DropParse
    {
        static DropParse _inst = new DropParse();
        public static DropParse I() { return _inst; }
        public Dictionary<string, object> var = new Dictionary<string, object>();
    }
}
