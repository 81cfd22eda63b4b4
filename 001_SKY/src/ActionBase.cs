using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ActionBase : SKY.Token
{
    public MonsterObj owner { get; set; }
    public void Start() { throw new NotImplementedException(); }
    public void Update() { throw new NotImplementedException(); }
    public void Finished() { throw new NotImplementedException(); }
    public void Clear() { throw new NotImplementedException(); }
    public void OnActive(bool isActive) { throw new NotImplementedException(); }
    public void OnCollider() { throw new NotImplementedException(); }
    public void OnPoseEvent(ModelBase.Key key) { throw new NotImplementedException(); }
}
