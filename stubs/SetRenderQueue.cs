// Stand-in for the community script SetRenderQueue (sets its renderer's material render queue).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetRenderQueue : UnityEngine.MonoBehaviour
{
    public int renderQueue;

    // at Start, so a queue set right after AddComponent counts
    void Start()
    {
        GetComponent<Renderer>().material.renderQueue = renderQueue;
    }
}
