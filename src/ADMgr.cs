/*
 * Bridges a native ad plugin's video callbacks to game code. Callback methods such as
 * onLoadVideoOk and onVideoCompleted receive a string payload, and cacheHasVideo records whether a
 * loaded video is ready. ShowVideoAd stores one pending reward action that runs on completion.
 * After a completed video the flag is cleared and another load is requested, so loading and
 * showing alternate.
 */
using System;
using UnityEngine;

public class ADMgr : MonoBehaviour
{
    public static ADMgr Instance;
    public bool cacheHasVideo;
    public event Action onViewShow;
    private Action currentVideoCompleteAction;

	private void Awake()
	{
		if (Instance == null)
		{
			// Only the first instance becomes the singleton and survives scene loads; later
			// instances stay alive but are not referenced.
			Instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public void onVideoCompleted(string _info)
	{
        if(currentVideoCompleteAction!=null)
        {
            currentVideoCompleteAction();
            Debug.Log("currentVideoCompleteAction.Invoke()");
            cacheHasVideo = false;
            currentVideoCompleteAction = null;
            LoadVideoAd();
        }
        else
        {
            Debug.Log("广告完整播放完成，但没有发现对应的处理事件");
        }
	}

	public void OnViewShow()
	{
		if (onViewShow != null)
		{
			// Listeners fire only while a video is cached.
			if (cacheHasVideo)
			{
				onViewShow();
			}
		}
		else
		{
			Debug.Log("ADMgr onVidewShow event is empty.");
		}
	}

	public void onLoadVideoOk(string _info)
	{
		cacheHasVideo = true;
        OnViewShow();
    }

	public void onClosedVideoView(string _info)
	{
	}

	public void onVideoFailed(string _info)
	{
		Debug.Log("<color=#008000ff>onVideoFailed  " + _info + "</color>");
	}

	public void ShowVideoAd(Action _action)
	{
        // With no cached video, the reward runs at once through the completion path, which also
        // requests a new load.
        if(!cacheHasVideo)
        {
            currentVideoCompleteAction = _action;
            onVideoCompleted(string.Empty);
            onClosedVideoView(string.Empty);
        }
        else
        {
            currentVideoCompleteAction = _action;
            Plugin_Miririo.Instance.ShowVideoAd();
        }
	}

	public void LoadVideoAd()
    {
        if(!cacheHasVideo)
        {
            Plugin_Miririo.Instance.LoadVideoAd();
        }
        else
        {
            Debug.Log("有新视频存在于缓存中，不比再次加载");
        }
	}
}
