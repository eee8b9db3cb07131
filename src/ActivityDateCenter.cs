/*
 * Keeps a clock for the game's activity window. On Start it fetches the time from a web service in
 * a coroutine and stores it shifted back by the seconds already elapsed. DateTimeNow then adds
 * Time.unscaledTime back, so the clock keeps advancing without refetching. GetCurrentTime and
 * isInCNActivity use the device clock when isUseLocalTime is set and this network clock otherwise.
 * DoAnctionGetNetTime reruns the fetch on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 活动时间
/// </summary>
public class ActivityDateCenter : SingletonMono<ActivityDateCenter>
{
    public static ActivityDateCenter Instance;
    public DateTime cnStartTime = new DateTime(2021, 06, 11, 0, 0, 0);
    public DateTime cnEndTime = new DateTime(2021, 06, 20, 23, 59, 59);
    public static int TimeStampStart;
    /// <summary>
    /// Holds DateTime's default value until GetNetTime finishes, so DateTimeNow read earlier
    /// returns a moment in year 1 plus the elapsed seconds.
    /// </summary>
    private static DateTime _DateTimeNow = new DateTime();
    private bool isUseLocalTime;
    /// <summary>
    /// Whole seconds since startup, truncated by the int cast, are added to TimeStampStart.
    /// </summary>
    public static int TimeStampNow { get { return TimeStampStart + (int)Time.unscaledTime; } }
    public static DateTime DateTimeNow { get { return _DateTimeNow.AddSeconds(Time.unscaledTime); } }
    void Awake()
    {
        // Only the first instance becomes Instance and survives scene loads; a later one leaves
        // Instance unchanged.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

  


    // Use this for initialization
    IEnumerator Start()
    {
        // Waiting on the coroutine ensures the log below shows the fetched time or the fallback
        // time.
        yield return StartCoroutine(GetNetTime());
        Debug.Log(" 获取到的网络时间 " + DateTimeNow.ToString());
    }
    IEnumerator GetNetTime()
    {
        var www = new WWW("http://cloudstorage.time-service.example:8080/addiction/public/index.php/addiction/addiction/getTime");
        while (!www.isDone)
        {
            yield return www;
        }
        try
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(www.text);
            // The response is read as an array: element 0 is a status code, and element 1 is
            // seconds since the Unix epoch.
            if (jsonData[0].ToString() == "200")
            {
                // Epoch midnight is converted to local time before the seconds are added, so the
                // stored value is local time.
                _DateTimeNow = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddSeconds(Convert.ToDouble( jsonData[1].ToString()));
                Debug.Log("获取的网络时间： " + _DateTimeNow );
            }
            else
                _DateTimeNow = System.DateTime.Now;
        }
        catch (Exception)
        {
            // Malformed JSON or missing elements also fall back to the device clock.
            _DateTimeNow = System.DateTime.Now;
        }
        // Kept as the time at launch, so DateTimeNow adds the seconds since startup to it.
        _DateTimeNow = _DateTimeNow.AddSeconds(-Time.unscaledTime);
        www.Dispose();
    }

    /// <summary>
    /// 执行一次获取网络时间
    /// </summary>
    public void DoAnctionGetNetTime()
    {
        // Skipped when isUseLocalTime is set, since GetCurrentTime then ignores the network clock.
        if (!isUseLocalTime)
        {
            StartCoroutine(GetNetTime());
        }
    }


    /// <summary>
    /// 返回当前时间
    /// </summary>
    /// <returns>The current time.</returns>
    public DateTime GetCurrentTime()
    {
        // Like DateTimeNow, the fetched time plus the seconds since startup.
        if (isUseLocalTime)
        {
            Debug.Log("GetCurrentTime:  ---" + DateTime.Now);
            return DateTime.Now;
        }
        else
        {
            Debug.Log("GetCurrentTime:  ---" + DateTimeNow);
            return DateTimeNow;
        }
    }


    /// <summary>
    /// 本地时间是否在 cn 活动期间
    /// </summary>
    /// <returns><c>true</c>, if  本地时间 in activity was ised, <c>false</c> otherwise.</returns>
    public bool isInCNActivity()
    {
        bool result = false;
       
        DateTime dateTime;
        
        if (isUseLocalTime)
            dateTime = DateTime.Now;
        else
            dateTime = DateTimeNow;
        // Both bounds are inclusive: 2021-06-20 23:59:59 still counts, but 2021-06-21 00:00:00
        // does not.
        if (cnStartTime <= dateTime && dateTime <= cnEndTime)
            result = true;

        return result;
    }
}
