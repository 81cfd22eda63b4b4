// Stand-in for the Unity engine: the host's side, what the player program (Unity there, example/ and the tests
// here) does to run the game: load the resources folder, step frames, pass the mouse and keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        // folder that Resources.Load reads (001_SKY/Resources)
        public static string resourcesPath;
        // the mouse in screen pixels (origin bottom left, as Unity), buttons 0 left, 1 right, 2 middle
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        // Input.GetAxis values ("Mouse X", "Mouse Y", "Mouse ScrollWheel")
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int screenWidth = 960, screenHeight = 640;
        // unscaled seconds since the start
        public static float realTime;
        // each frame after the behaviours' Update, with the unscaled frame time (tween libraries hook here)
        public static event Action<float> frameEvent;

        // one frame of the given seconds: time, input edges, Start/Update/coroutines/LateUpdate, frameEvent,
        // destroys due at the end of the frame
        public static void Step(float seconds) { throw new NotImplementedException(); }
        // destroys every object and sets time and input back to zero (between tests)
        public static void Reset() { throw new NotImplementedException(); }
    }
}
