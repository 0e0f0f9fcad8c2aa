using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine and the game's singletons are static: every test starts from a fresh engine and fresh
// singletons, with the example's scenes registered as the program registers them.
public static class Fresh
{
    public static void Start(bool android = true)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        foreach (Type t in new[] { typeof(BaseSingleton<PlayerManager>), typeof(BaseSingleton<LevelManager>), typeof(BaseSingleton<StoreManager>),
            typeof(BaseSingleton<ETCInfoManager>), typeof(BaseSingleton<WWWManager>) })
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        RevMobMgr.revmob = null;
        Ranking.bInit = false;
        Scenes.Register();
        if (android) Application.platform = RuntimePlatform.Android;
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 30); i > 0; i--) Engine.Step(1f / 30f);
    }

    /// <summary>What the game and the stand-ins print while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter was = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(was); }
        return output.ToString();
    }

    public static T Find<T>(string name) where T : Component => Engine.FindAny(name).GetComponent<T>();
    public static PlayerManager Player => BaseSingleton<PlayerManager>.Instance;
}
