using System;
using System.IO;
using UnityEngine;

/// <summary>The local save archive: the file "saveData" in internal storage, holding the encrypted save.</summary>
public static class FileManager
{
    public const string SaveFileName = "saveData";

    public static string LocalSavePath
    {
        get { return Path.Combine(AndroidStorage.GetInternalStoragePath(), SaveFileName); }
    }

    public static void ShowLoaclPath()
    {
        Debug.Log("Local save: " + LocalSavePath);
    }

    public static bool HasLocalSaveData()
    {
        return File.Exists(LocalSavePath);
    }

    public static void DeleteLocalSaveData()
    {
        if (HasLocalSaveData())
        {
            File.Delete(LocalSavePath);
        }
    }

    public static byte[] LocalDataConvertToByteArray()
    {
        return HasLocalSaveData() ? File.ReadAllBytes(LocalSavePath) : new byte[0];
    }

    /// <summary>
    /// Replaces the local archive with an archive from the cloud once SaveManager.ArchiveIsOk has checked
    /// the download. A damaged archive is not written; onDamaged is called instead.
    /// </summary>
    public static void RefreshLocalData(string data, Action onDamaged)
    {
        string downloaded = LocalSavePath + ".download";
        File.WriteAllText(downloaded, data);
        if (!SaveManager.Instance.ArchiveIsOk(downloaded))
        {
            File.Delete(downloaded);
            if (onDamaged != null)
            {
                onDamaged();
            }
            return;
        }
        File.Move(downloaded, LocalSavePath, true);
    }
}
