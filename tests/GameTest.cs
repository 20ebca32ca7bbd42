using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player on a fresh engine, its own data folder and a fixed seed.</summary>
public abstract class GameTest : IDisposable
{
    private readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Directory.CreateDirectory(m_DataPath);
        Application.persistentDataPath = m_DataPath;
        UnityEngine.Random.InitState(7);
        Host.Start();
    }

    protected string DataPath { get { return m_DataPath; } }

    /// <summary>Types the commands into the player; each must be understood.</summary>
    protected static void Type(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Host.Execute(command));
    }

    public virtual void Dispose()
    {
        Directory.Delete(m_DataPath, true);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
