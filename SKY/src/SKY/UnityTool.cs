/*
 * Helpers over Unity's object hierarchy: search for named objects, load and place prefabs, change
 * a whole subtree's layer, and visit children or materials.
 */
using System;
using UnityEngine;

namespace SKY
{
    public static class UnityTool
    {
        // root 下任意深处名为 name 的物体, name 可带路径 "a/b"; 没有时为 null
        public static Transform Find(Transform root, string name)
        {
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                // Each path part is searched at any depth. Only the first "a" found is searched
                // for "b", so a "b" under a later "a" is missed.
                Transform t = Find(root, name.Substring(0, slash));
                return t == null ? null : Find(t, name.Substring(slash + 1));
            }
            // Depth first: a child's whole subtree is searched before its next sibling, and root
            // itself is never matched.
            for (int i = 0; i < root.childCount; i++)
            {
                Transform t = root.GetChild(i);
                if (t.name == name) return t;
                t = Find(t, name);
                if (t != null) return t;
            }
            return null;
        }

        public static T FindChild<T>(this GameObject root, string name)
        {
            Transform t = Find(root.transform, name);
            // Gives null for reference types when nothing is found.
            return t == null ? default(T) : t.GetComponent<T>();
        }

        // 每个直接子物体
        public static void ForChild(this Transform root, Action<Transform> act)
        {
            for (int i = 0; i < root.childCount; i++) act(root.GetChild(i));
        }

        // 删除所有子物体; detach 为真时立刻从层级里摘掉
        public static void DelChilds(this GameObject obj, bool detach = false)
        {
            Transform root = obj.transform;
            // Going backwards keeps the remaining indices valid while detaching shrinks
            // childCount. Destroy itself waits until the end of the frame, so without detach the
            // children are still listed.
            for (int i = root.childCount - 1; i >= 0; i--)
            {
                Transform t = root.GetChild(i);
                if (detach) t.parent = null;
                UnityEngine.Object.Destroy(t.gameObject);
            }
        }

        public static GameObject LoadPrefab(string path)
        {
            // Gives null if the loaded asset is not a GameObject.
            return UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
        }

        public static GameObject LoadPrefab(string path, Transform parent, Vector3 localPosition, Vector3 localScale)
        {
            return ClonePrefab(Resources.Load(path) as GameObject, parent, localPosition, localScale);
        }

        // 复制到 parent 下, 位置归零, 缩放为 1
        public static GameObject ClonePrefab(this GameObject prefab, Transform parent)
        {
            return ClonePrefab(prefab, parent, Vector3.zero, Vector3.one);
        }

        public static GameObject ClonePrefab(GameObject prefab, Transform parent, Vector3 localPosition)
        {
            return ClonePrefab(prefab, parent, localPosition, Vector3.one);
        }

        public static GameObject ClonePrefab(GameObject prefab, Transform parent, Vector3 localPosition, Vector3 localScale)
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            Transform t = obj.transform;
            // Parent is set first so that the position and scale that follow are local to it.
            t.parent = parent;
            t.localPosition = localPosition;
            t.localScale = localScale;
            return obj;
        }

        // 连同所有子物体
        public static void SetLayer(this GameObject obj, int layer)
        {
            obj.layer = layer;
            // Recursion reaches every depth.
            obj.transform.ForChild(t => SetLayer(t.gameObject, layer));
        }

        // 自己和子物体所有渲染器的每个材质
        public static void MaterialForeach(this GameObject obj, Action<Material> act)
        {
            foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
            {
                // Renderer.materials gives per-renderer copies, so changes affect this object
                // only.
                foreach (Material m in r.materials) act(m);
            }
        }
    }
}
