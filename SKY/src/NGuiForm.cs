using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

// An NGUI form: the object of that name under the UI root, made from ui/<name>.prefab when there is none.
public class NGuiForm
{
    static Transform _root;
    static Transform _aniRoot;
    Transform _form;

    static Transform root
    {
        get
        {
            if (!_root) _root = GameObject.Find("/UI").transform;
            return _root;
        }
    }

    // the UI root's ani object, parent of the clones that fly to the UI
    public static Transform aniRoot
    {
        get
        {
            if (!_aniRoot) _aniRoot = Child("ani");
            return _aniRoot;
        }
    }

    // a form is a direct child of the root (a deeper search would take a form's own child of that name)
    static Transform Child(string name)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).name == name) return root.GetChild(i);
        }
        return null;
    }

    public static NGuiForm FindForm(string name)
    {
        Transform t = Child(name);
        if (t == null)
        {
            t = UnityTool.LoadPrefab("ui/" + name, root, Vector3.zero, Vector3.one).transform;
            t.name = name;
        }
        return new NGuiForm { _form = t };
    }

    public Transform form { get { return _form; } }

    public bool isShow
    {
        get { return _form.gameObject.activeSelf; }
        set { _form.gameObject.SetActive(value); }
    }

    // a child anywhere below the form
    public Transform Find(string name)
    {
        return UnityTool.Find(_form, name);
    }
}
