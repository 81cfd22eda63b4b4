using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class TableEffect : SKY.TableRecordTemplate<SKY.TableEffect, uint>
    {
        public string name;
        public string text;
        public string[] param;
        public float time;
        public static void Save(uint id, string name, string text) { throw new NotImplementedException(); }
    }
}
