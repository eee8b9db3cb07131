using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh engine and its own temporary GAME_DATA_DIR.</summary>
public abstract class TestScene : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected TestScene()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        EngineLoop.Reset();
        Debug.errors.Clear();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
