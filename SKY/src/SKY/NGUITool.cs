/*
 * Static helpers for NGUI: map a 3D world point onto the UI camera's plane, tint a texture grey,
 * and give a grid cell's local offset.
 */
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
            // Projects through screen space with depth zeroed, so the point lands on the UI
            // camera's plane whatever its 3D distance.
            Vector3 v = camera3d.WorldToScreenPoint(pos);
            v.z = 0;
            v = camera2d.ScreenToWorldPoint(v);
            v.z = 0;
            return v;
        }

        // 变灰: 颜色压暗一半 (flag 不影响这里的显示)
        public static void SetShowGrey(UITexture widget, bool isGrey, bool flag = false)
        {
            widget.color = isGrey ? new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 1 } : Color.white;
        }

        // 第 index 格的本地位置, 与 UIGrid.Reposition 一样从左往右一行排开
        public static Vector3 CalcUIGridIndex(UIGrid grid, int index, int count)
        {
            // Example: cellWidth 100 and index 3 give (300, 0, 0).
            return new Vector3(grid.cellWidth * index, 0, 0);
        }
    }
}
