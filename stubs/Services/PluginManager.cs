// Stand-in for the game's platform plug-in layer (PluginManager and the services it hands out):
// Google Play sign-in, achievements and leaderboards (GamePlatform), cloud save (ICloudSave),
// analytics (IAnalytics) and billing (Microtransactions). Plain: nobody is ever signed in unless a
// test's own call signs in, analytics are recorded and dropped, billing answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using Microtransactions;
using UnityEngine;

public class PluginManager : MonoBehaviour
{
    private static PluginManager instance;

    public static PluginManager Instance => KeptObject.Get(ref instance, "PluginManager");

    public GamePlatform GamePlatform { get; } = new GooglePlayPlatform();
    public ICloudSave CloudSave { get; private set; }
    public IAnalytics Analytics { get; } = new RecordedAnalytics();
    public IMicrotransactions Microtransactions { get; } = new UnpaidStore();

    private void Awake() => CloudSave = new FolderCloudSave(GamePlatform);
}

public class LeaderboardData
{
    public enum TimeScope { Today, Week, AllTime }
}

public class GamePlatform
{
    public class AsyncResult
    {
        public bool success;
        public string error;
    }

    private bool signedIn;

    public bool IsSignedIn() => signedIn;

    /// <summary>No sign-in service is reachable: the login fails.</summary>
    public void Login(Action<AsyncResult> onResult) =>
        onResult?.Invoke(new AsyncResult { success = false, error = "sign-in service unavailable" });

    /// <summary>For a test's own call only: completes a sign-in as the service would.</summary>
    public void CompleteSignIn() => signedIn = true;

    public void Logout() => signedIn = false;
    public void ShowAllAchievements() { }
    public void ShowAllLeaderboards(LeaderboardData.TimeScope timeScope) { }
    public void UnlockAchievement(string achievementId) { }
}

public class GooglePlayPlatform : GamePlatform
{
    public bool IsAutoSignInSupressed() => false;
}

public interface ICloudSave
{
    bool IsCloudSaveSupported();
    void Upload(byte[] archive, Action<bool> onResult);
}

/// <summary>Cloud save for a signed-in player, kept in a "cloud" folder under the data folder.</summary>
public class FolderCloudSave : ICloudSave
{
    private readonly GamePlatform platform;
    public FolderCloudSave(GamePlatform platform) { this.platform = platform; }

    public static string ArchivePath => Path.Combine(Application.persistentDataPath, "cloud", "archive");

    public bool IsCloudSaveSupported() => true;

    public void Upload(byte[] archive, Action<bool> onResult)
    {
        if (!platform.IsSignedIn()) { onResult?.Invoke(false); return; }
        Directory.CreateDirectory(Path.GetDirectoryName(ArchivePath));
        File.WriteAllBytes(ArchivePath, archive);
        onResult?.Invoke(true);
    }
}

public interface IAnalytics
{
    void IncrementEvent(string eventId, int amount);
}

public class RecordedAnalytics : IAnalytics
{
    public readonly List<string> events = new List<string>();
    public void IncrementEvent(string eventId, int amount) => events.Add(eventId + " " + amount);
}
