using UnityEngine;

namespace SKY
{
    public static class NGUITool
    {
        // 3D 场景的位置换到 NGUI 的世界位置, 不给相机时用主相机和 UI 相机
        public static Vector3 Pos3DTo2D(Vector3 pos, Camera camera3d = null, Camera camera2d = null)
        {
            if (camera3d == null) camera3d = Camera.main;
            if (camera2d == null) camera2d = UICamera.mainCamera;
            Vector3 v = camera3d.WorldToScreenPoint(pos);
            v.z = 0;
            v = camera2d.ScreenToWorldPoint(v);
            v.z = 0;
            return v;
        }

        public static Vector3 Pos2DTo3D(this Vector3 pos, Camera camera3d, Camera camera2d)
        {
            return Define.Pos2DTo3D(pos, camera3d, camera2d);
        }

        public static void SetShowGrey(UITexture widget, bool isGrey, bool flag = false) { throw new System.NotImplementedException(); }
        public static Vector3 CalcUIGridIndex(UIGrid grid, int index, int count) { throw new System.NotImplementedException(); }
    }
}
