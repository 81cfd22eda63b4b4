using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using SKY;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// the game's tests share its one world: they run after the others, one class after another
[assembly: TestCollectionOrderer("GameWorld+Last", "Tests")]

// The game as the host starts it: the game layout loaded, its save folder a new temporary one. The game keeps one
// scene for its whole run (Scene finds its roots once), so the tests share one world, loaded again only after a
// test of another part has reset the engine; then the game's statics start again as in a new process.
public static class GameWorld
{
    public const float FRAME = 1f / 30;
    static bool _loaded;

    public static void Start()
    {
        if (GameObject.Find("/Scene") != null) return;
        Host.Reset();
        Host.resourcesPath = TestPaths.Resources;
        UserSave.folder = Path.Combine(Path.GetTempPath(), "sky-game-" + Guid.NewGuid().ToString("N"));
        ClearStatics();
        Host.LoadScene("game");
        // Scene's (and Define's) static constructor finds the objects of the layout just loaded
        if (_loaded) Rerun(typeof(Define));
        if (_loaded) Rerun(typeof(Scene));
        else RuntimeHelpers.RunClassConstructor(typeof(Scene).TypeHandle);
        _loaded = true;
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

    // no frame handlers or singletons that other worlds left; after a world of the game, its statics cleared and
    // their initializers run again (those that find the layout, once it is loaded)
    static void ClearStatics()
    {
        BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        typeof(RPGApp).GetField("UpdateEvent", statics).SetValue(null, null);
        typeof(RPGApp).GetField("Update200Event", statics).SetValue(null, null);
        Type[] types = typeof(App).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
        foreach (Type t in types)
        {
            if (t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                typeof(Singleton<>).MakeGenericType(t).GetField("_instance", statics).SetValue(null, null);
            if (!_loaded) continue;
            foreach (FieldInfo f in t.GetFields(statics))
            {
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
            }
        }
        if (!_loaded) return;
        foreach (Type t in types)
        {
            if (t != typeof(Define) && t != typeof(Scene) && t.TypeInitializer != null) Rerun(t);
        }
    }

    // the type's static initializer run again (reflection's Invoke skips one that ran): started first if it
    // never ran, then called
    static void Rerun(Type type)
    {
        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        DynamicMethod m = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
        ILGenerator il = m.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        ((Action)m.CreateDelegate(typeof(Action)))();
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
