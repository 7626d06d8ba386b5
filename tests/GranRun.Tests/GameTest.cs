using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A fresh save and a fresh engine for each test; Start() loads the host's scene.
[Collection("engine")]
public abstract class GameTest : IDisposable
{
    protected readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "granrun-" + Guid.NewGuid() + ".txt");
    protected readonly Commands m_Commands = new Commands();

    protected GameTest()
    {
        Engine.Reset();
        Engine.SetPrefsFile(m_Prefs);
        UnityEngine.Random.seed = 1;
        foreach (var (f, v) in s_Statics) f.SetValue(null, v is System.Collections.IList && !(v is Array) ? Activator.CreateInstance(f.FieldType) : v);
        foreach (var f in typeof(AVInAppUnity).GetFields())
            if (f.GetValue(null) is AVInAppID product) product.OnBought = null;
    }

    // The run's statics as the game starts with them, and no purchase handlers: a test's scene would leave its own behind for the next.
    static readonly (FieldInfo, object)[] s_Statics = typeof(GameData).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        .Concat(typeof(PlayerData).GetFields(BindingFlags.Static | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(m_Prefs);
    }

    protected void Start()
    {
        Scene.Load();
        Run("wait 1");
    }

    protected void Run(string command)
    {
        Assert.Equal("", m_Commands.Run(command));
    }

    protected static IMenu Top => NMenuManager.Manager.MenuStack.Peek();

    protected static T Menu<T>() where T : IMenu => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
}
