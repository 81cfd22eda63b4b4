using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class Express
    {
        public static double CalcExpress(Express express) { throw new NotImplementedException(); }
    }
}
