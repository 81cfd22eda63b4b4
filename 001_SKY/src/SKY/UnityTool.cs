using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public static class UnityTool
    {
        public static Transform Find(Transform root, string name) { throw new NotImplementedException(); }
        public static T FindChild<T>(this GameObject root, string name) { throw new NotImplementedException(); }
        public static void ForChild(this Transform root, Action<Transform> act) { throw new NotImplementedException(); }
        public static void DelChilds(this GameObject obj, bool flag = false) { throw new NotImplementedException(); }
        public static GameObject LoadPrefab(string path) { throw new NotImplementedException(); }
        public static GameObject LoadPrefab(string path, Transform parent, Vector3 localPosition, Vector3 localScale) { throw new NotImplementedException(); }
        public static GameObject ClonePrefab(this GameObject prefab, Transform parent) { throw new NotImplementedException(); }
        public static GameObject ClonePrefab(GameObject prefab, Transform parent, Vector3 localPosition) { throw new NotImplementedException(); }
        public static GameObject ClonePrefab(GameObject prefab, Transform parent, Vector3 localPosition, Vector3 localScale) { throw new NotImplementedException(); }
        public static void SetLayer(this GameObject obj, int layer) { throw new NotImplementedException(); }
        public static void MaterialForeach(this GameObject obj, Action<Material> act) { throw new NotImplementedException(); }
    }
}
