using System;
using System.IO;
using FullSerializer;
using UnityEngine;

/// <summary>
/// Holds the player's SaveData and keeps it in the local archive (FileManager.LocalSavePath): the
/// save serialized by FullSerializer and encrypted by FixKeyEncryptor. A missing or damaged archive
/// loads as a new empty save.
/// </summary>
public class SaveDatabase
{
    private static readonly fsSerializer serializer = new fsSerializer();

    public SaveData SaveData { get; private set; }

    public void Load()
    {
        SaveData = FileManager.HasLocalSaveData() ? Read(File.ReadAllText(FileManager.LocalSavePath)) : null;
        if (SaveData == null)
        {
            SaveData = SaveData.CreateEmpty();
        }
    }

    public void Save()
    {
        File.WriteAllText(FileManager.LocalSavePath, FixKeyEncryptor.Encrypt(serializer.Serialize(SaveData)));
    }

    public void ClearSaveData()
    {
        SaveData = null;
    }

    public void CreateEmptySaveOnDisk()
    {
        SaveData = SaveData.CreateEmpty();
        Save();
    }

    public bool ArchiveIsOk(string path)
    {
        return File.Exists(path) && Read(File.ReadAllText(path)) != null;
    }

    /// <summary>The save held in an archive's text, or null when the text is no archive.</summary>
    public static SaveData Read(string archive)
    {
        try
        {
            return serializer.Deserialize<SaveData>(FixKeyEncryptor.Decrypt(archive));
        }
        catch (Exception e)
        {
            Debug.Log("Damaged save archive: " + e.Message);
            return null;
        }
    }

    /// <summary>Uploads the local archive to the cloud save; fails when the player is not signed in.</summary>
    public void Syncronize(Action<bool> onResult)
    {
        Save();
        PluginManager.Instance.CloudSave.Upload(FileManager.LocalDataConvertToByteArray(), onResult);
    }
}
