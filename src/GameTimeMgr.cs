/*
 * A lazily created singleton that detects day changes by storing today's date string in
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using SmartLocalization;
public class GameTimeMgr
{
    private static GameTimeMgr instance;
    public static GameTimeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameTimeMgr();
            }
            return instance;
        }
    }

    public const string GIU_time = "GameBeforeOpenTime";
    public void SaveCurrentTime()
    {
        PlayerPrefs.SetString(GIU_time, DateTime.Today.ToString());
    }

    ///<summary>
    ///0点事件，判断更新数据，返回true，更新数据，返回false，不更新数据
    ///</summary>
    public bool CheckIsNewDay()
    {
        bool result = false;
        if (PlayerPrefs.HasKey(GIU_time))
        {
            
            // Formatted date strings are compared, so any mismatch, including a different culture
            // format, counts as a new day and overwrites the stored date. A missing key is also
            // treated as a new day.
            if (DateTime.Today.ToString() != PlayerPrefs.GetString(GIU_time))
            {
                result = true;
                SaveCurrentTime();
            }

        }
        else
        {
            result = true;
            SaveCurrentTime();
        }
        return result;
    }
}
