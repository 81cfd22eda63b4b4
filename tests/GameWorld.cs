using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SKY;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// the game's tests share its one world: they run after the others, one class after another
[assembly: TestCollectionOrderer("GameWorld+Last", "Tests")]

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
        // frame handlers that other tests' worlds left
        typeof(RPGApp).GetField("UpdateEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(RPGApp).GetField("Update200Event", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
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

    // orders the test classes that call Start (found in their code) last
    public class Last : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return collections.OrderBy(c => UsesGame(c.DisplayName.Split(' ').Last())).ThenBy(c => c.DisplayName);
        }

        static bool UsesGame(string className)
        {
            Type type = typeof(GameWorld).Assembly.GetType(className);
            byte[] start = BitConverter.GetBytes(typeof(GameWorld).GetMethod("Start").MetadataToken);
            BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            return type != null && type.GetMethods(all).Concat(type.GetNestedTypes(BindingFlags.NonPublic).SelectMany(n => n.GetMethods(all)))
                .Any(m => { byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0]; return Enumerable.Range(0, Math.Max(0, il.Length - 3)).Any(i => il.Skip(i).Take(4).SequenceEqual(start)); });
        }
    }
}
