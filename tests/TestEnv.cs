using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: no objects, no singletons, an empty save folder.
/// </summary>
public static class TestEnv
{
    public static string SaveDir;

    /// <summary>
    /// Runs the action on a system whose locale writes decimals with a comma.
    /// </summary>
    public static void InDecimalCommaLocale(Action act)
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { act(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    public static void Fresh()
    {
        EngineLoop.Reset();
        foreach (Type type in typeof(Main).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Singleton<>) || t.GetGenericTypeDefinition() == typeof(SingletonMono<>)))
                {
                    t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }
        EventCenter.Clear();
        SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
        Restart();
    }

    /// <summary>
    /// GameData reads the save once, in its static constructor; running it again is a restart.
    /// </summary>
    public static void Restart()
    {
        // Invoking the type initializer through reflection does not run it again; a call emitted in IL does.
        var restart = new DynamicMethod("restart", null, null, typeof(GameData).Module, true);
        ILGenerator il = restart.GetILGenerator();
        il.Emit(OpCodes.Call, typeof(GameData).TypeInitializer);
        il.Emit(OpCodes.Ret);
        restart.Invoke(null, null);
    }

    /// <summary>
    /// The start scene as the player builds it: one GameObject carrying Main, started on the save that
    /// prepareSave leaves.
    /// </summary>
    public static void Boot(Action prepareSave = null)
    {
        Fresh();
        if (prepareSave != null)
        {
            prepareSave();
            Restart();
        }
        new GameObject("Main").AddComponent<Main>();
        EngineLoop.Run(0.5f);
    }

    public static T Panel<T>() where T : ProjBasePanelCtrl
    {
        return Singleton<PanelManager>.Instance.GetPanelCtrl<T>(PanelLayer.Message);
    }

    /// <summary>
    /// The first active object whose path ends with the given name or path.
    /// </summary>
    public static GameObject Find(string pathEnd)
    {
        return EngineLoop.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>(false))
            .FirstOrDefault(t => t.gameObject.activeInHierarchy && PathOf(t).EndsWith("/" + pathEnd))?.gameObject;
    }

    static string PathOf(Transform t) => t.parent ? PathOf(t.parent) + "/" + t.name : "/" + t.name;

    /// <summary>
    /// A click as the player delivers it, inside the next frame.
    /// </summary>
    public static void Click(string pathEnd)
    {
        GameObject target = Find(pathEnd);
        Assert.True(target != null, "no active " + pathEnd);
        EngineLoop.Step(() => PointerInput.Click(target));
    }
}
