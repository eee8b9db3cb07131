/*
 * A lazily created singleton that moves save text between a local save file, a cloud archive file
 * under Application.dataPath and Plugin_Miririo. UpLoad copies the local save into the archive.
 * DownLoad hands the archive's text to Plugin_Miririo when the file exists. DecryptCloudArchive
 * and EncryptCloudArchive pass archive text through FixKeyEncryptor and write the result to a file
 * under the Resources path.
 */
using UnityEngine;
using System.IO;

public class TestCloud
{
    #region 变量
    private static TestCloud instance = null;

    private string cloudSavePath = "testSaveData.json";
    private string encryptCloudPath = "testEncryptSaveData.json";

    private string parPath = "/Talvotor/Resources/";

    private const string cloudLoaction = "/Talvotor/Resources/MyCloud/";

    private const string archiveName = "archive";
    private const string gameDataSaveName = "saveData";
    #endregion


    #region 单例
    public static TestCloud Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TestCloud();
            }

            return instance;
        }
    }
    #endregion

    public void DecryptCloudArchive()
    {
        string cloudPath = Application.dataPath + cloudLoaction + archiveName;
        Debug.Log("cloudPath  "+ cloudPath);
        string strR = File.ReadAllText(cloudPath, System.Text.Encoding.UTF8);
        var strD = FixKeyEncryptor.Decrypt(strR);

        // The decrypted text goes to a separate file, and the archive itself is left unchanged.
        string saveParDir = Application.dataPath + parPath +encryptCloudPath;

        if (File.Exists(saveParDir))
        {
            File.Delete(saveParDir);
        }
    
        File.WriteAllText(saveParDir, strD, System.Text.Encoding.UTF8);
        SolmeRel.LoggerTag("解密云存档保存路径", $"{saveParDir}");
    }

    public void EncryptCloudArchive(string file = "/MyCloud/archive")
    {
        // If no TextAsset is found at file, ta is null and reading its text throws before anything
        // is written.
        TextAsset ta = Resources.Load<TextAsset>(file);
        var strR = ta.text;
        var strE = FixKeyEncryptor.Encrypt(strR);
        // This local parPath hides the field, so this.parPath is the folder and the local holds
        // the full output path.
        string parPath = Application.dataPath + this.parPath + file;
        if (File.Exists(parPath))
        {
            File.Delete(parPath);
        }
        File.WriteAllText(parPath, strE, System.Text.Encoding.UTF8);
        SolmeRel.LoggerTag("解密云存档保存路径", $"{parPath}");
    }

    /// <summary>
    /// Copies the local saveData file into the cloud archive unencrypted, then reports success to
    /// Plugin_Miririo. If the local file is missing, File.ReadAllText throws and no success is
    /// reported.
    /// </summary>
    public void UpLoad()
    {
        string saveParDir = Path.Combine(AndroidStorage.GetInternalStoragePath(),gameDataSaveName);
        var saveDataString = File.ReadAllText(saveParDir, System.Text.Encoding.UTF8);
        var cloudPath = Application.dataPath + cloudLoaction+archiveName;
        Debug.Log("cloudPath" + cloudPath);
        if (File.Exists(cloudPath))
        {
            File.Delete(cloudPath);
        }

        File.WriteAllText(cloudPath, saveDataString, System.Text.Encoding.UTF8);
        Plugin_Miririo.Instance.SaveSuccessUnityCallBack("TestCloud saveSuccess");
    }

    public void DownLoad()
    {
        var cloudPath = Application.dataPath + cloudLoaction + archiveName;
        // cloudString stays null when there is no archive, and then no load callback is made.
        string cloudString = null;
        if (File.Exists(cloudPath))
        {
            SolmeRel.LoggerTag("cloudsave", "有云存档");
            cloudString = File.ReadAllText(cloudPath, System.Text.Encoding.UTF8);
        }
        else
        {
            SolmeRel.LoggerTag("cloudsave", "无云存档");
        }

        if (cloudString != null)
        {
            Plugin_Miririo.Instance.LoadSuccessUnityCallBack(cloudString);
        }
    }
}
