using System;
using System.IO;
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
    }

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
