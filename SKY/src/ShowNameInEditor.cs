/*
 * An empty MonoBehaviour component that adds no fields or behaviour of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

public class ShowNameInEditor : UnityEngine.MonoBehaviour
{
}
