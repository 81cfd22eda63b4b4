using System;
using System.IO;
using SKY;
using UnityEngine;

// The game as the host starts it: the game layout loaded, its save folder a new temporary one. The game keeps one
// scene for its whole run (Scene finds its roots once), so the tests share one world, loaded again only after a
// test of another part has reset the engine.
public static class GameWorld
{
    public const float FRAME = 1f / 30;

    public static void Start()
    {
        if (GameObject.Find("/Scene") != null) return;
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        UserSave.folder = Path.Combine(Path.GetTempPath(), "sky-game-" + Guid.NewGuid().ToString("N"));
        Host.LoadScene("game");
        // Scene's static constructor finds the roots of the layout just loaded
        typeof(Scene).TypeInitializer.Invoke(null, null);
        Run(FRAME);
    }

    // frames of 1/30 s with a GUI pass each, as the host's `wait`
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += FRAME)
        {
            Host.Step(FRAME);
            Host.GUIPass();
        }
    }
}
