using UnityEngine;

/// <summary>The app's internal storage, where the local save archive lives.</summary>
public static class AndroidStorage
{
    public static string GetInternalStoragePath()
    {
        return Application.persistentDataPath;
    }
}
