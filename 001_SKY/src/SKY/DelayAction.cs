using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class DelayAction
    {
        public static void Exec(float time, Action act, RunTime runTime = null, object param = null, ITokenManage manage = null) { throw new NotImplementedException(); }
        public static void ExecFrame(int frame, Action act, object param = null, ITokenManage manage = null) { throw new NotImplementedException(); }
    }
}
