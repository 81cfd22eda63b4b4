// Stand-in for Unity's standard image effects (Grayscale, MotionBlur, BlurEffect).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : UnityEngine.MonoBehaviour
    {
    }

    public class MotionBlur : UnityEngine.MonoBehaviour
    {
    }

    public class BlurEffect : UnityEngine.MonoBehaviour
    {
    }
}
