using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class NGUITool
    {
        public static Vector3 Pos3DTo2D(Vector3 pos, Camera camera3d = null, Camera camera2d = null) { throw new NotImplementedException(); }
        public static Vector3 Pos2DTo3D(this Vector3 pos, Camera camera3d, Camera camera2d) { throw new NotImplementedException(); }
        public static void SetShowGrey(UITexture widget, bool isGrey, bool flag = false) { throw new NotImplementedException(); }
        public static Vector3 CalcUIGridIndex(UIGrid grid, int index, int count) { throw new NotImplementedException(); }
    }
}
