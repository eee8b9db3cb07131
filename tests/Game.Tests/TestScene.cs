using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh engine, its own temporary GAME_DATA_DIR and no host outside this machine.</summary>
public abstract class TestScene : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected TestScene()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        // The code's web addresses go to a port of this machine where nothing listens.
        Environment.SetEnvironmentVariable("GAME_WEB_HOST", "127.0.0.1:9");
        EngineLoop.Reset();
        Debug.errors.Clear();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
