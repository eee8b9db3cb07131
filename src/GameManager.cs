/*
 * A persistent holder of the ad flags: isAccessAd is true only when enableAD is set and more than
 * 30 days have passed since the saved last purchase time.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public static GameManager Instance;
    public bool isOpenGamePop;
    //是否允许调用AD
    public bool enableAD;
    //获取上次付费时间，大于30天开始调用AD接口
    public bool isAccessAd
    {
        get
        {   
            if(!enableAD)
            {
                return false;
            }
            // The comparison is strictly greater, so exactly 30 days after the last purchase still
            // returns false.
            return DateTime.Now - SaveManager.Instance.ExpandSave_Get_LastBuyGoods() > new TimeSpan(30,0,0,0);
        }
    }
    

    // Use this for initialization
    void Awake () {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
	}
    private void Start()
    {
        Debug.Log("GameManager ---> isAccessAd:" + isAccessAd);
    }


}
