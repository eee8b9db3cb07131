/*
 * Drives the cloud save screen, where one button downloads the cloud save and the other uploads
 * the local save through a platform plugin, each after a confirmation popup. A user id that is
 * null or "none" blocks both buttons with a login-failure popup. The isLoading and isSaving flags
 * block any new transfer while either one is set. Confirming sets the matching flag and starts
 * that button's fill flashing. The flags and fills are cleared only by ResetTansStatus, which runs
 * when the panel opens and closes. The public failure-popup and success-tip methods are not called
 * within this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CloudSaveGui : MenuPanel
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it unchanged.
    /// </summary>
    public static CloudSaveGui Instance;


    [Header("====")]
    [Header("Load")]
    public FillImgControl LoadFillImg;
    public Button LoadBtn;
    /// <summary>
    /// 是否正进行上传 / 下载操作
    /// </summary>
    public bool isLoading;

    public const string LoadInfo = "该账号有本地存档，需要下载云端存档到本地吗？";

    [Header("Save")]
    public FillImgControl SaveFillImg;
    public Button SaveBtn;
    /// <summary>
    /// 是否正进行上传 / 下载操作
    /// </summary>
    public bool isSaving;

    public const string SaveInfo = "“确认”上传本地存档后会覆盖之前的云端存档进度，确认上传吗?";

    [Header("Other")]
    public Text TipText;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        LoadBtn.onClick.AddListener(Load_onClick);
        SaveBtn.onClick.AddListener(Save_onClick);

        // Starts with full fills, no transfer marked in progress, and the tip hidden until a
        // success is shown.
        LoadFillImg.NormalMode();
        SaveFillImg.NormalMode();
        isLoading = false;
        isSaving = false;

        TipText.gameObject.SetActive(false);
    }


    private void Load_onClick()
    {
        if (Plugin_Miririo.Instance.UID == "none" || Plugin_Miririo.Instance.UID == null)
        {
            FailureUserLoginPop();
            return;
        }

        // A new download is refused while either transfer is marked in progress; this is only
        // logged, with no popup.
        if (isLoading || isSaving)
        {
            Debug.Log($"isLoding : { isLoading}  isSaving : {isSaving}");
            Debug.Log("######正在进行上传或下载操作 ， 该操作无效，请等待后重试");
            return;
        }

        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, LoadInfo, 2, new Color[] { Color.green, Color.green }, new string[] { "确认", "返回" }, delegate (int button)
        {
            if (button == 0)
            {
                //点击确认
                isLoading = true;
                // The flag is set before the plugin call, so a second click during the transfer is
                // refused by the check above.
                LoadFillImg.FlashMode();
                Plugin_Miririo.Instance.DoAndroidCloudLoad(Plugin_Miririo.Instance.cs_fileName);
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }
            if (button == 1)
            {
                //点击返回
                LoadFillImg.NormalMode();
                // Cancel restores the full fill and closes the popup without touching the flags.
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }
        });
    }

    private void Save_onClick()
    {
        if (Plugin_Miririo.Instance.UID == "none" || Plugin_Miririo.Instance.UID == null)
        {
            FailureUserLoginPop();
            return;
        }

        if (isLoading || isSaving)
        {
            Debug.Log("######正在进行上传或下载操作 ， 该操作无效，请等待后重试");
            return;
        }


        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, SaveInfo, 2, new Color[] { Color.green, Color.green }, new string[] { "确认", "返回" }, delegate (int button)
        {
            if (button == 0)
            {
                //点击确认
                isSaving = true;
                SaveFillImg.FlashMode();
                // The whole local save is read into bytes at the moment of confirming, then passed
                // to the plugin with the file name and version.
                byte[] saveByteData = FileManager.LocalDataConvertToByteArray();
                Plugin_Miririo.Instance.DoAndroidCloudSave(Plugin_Miririo.Instance.cs_fileName, Plugin_Miririo.Instance.cs_version, saveByteData);
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }
            if (button == 1)
            {
                //点击返回
                SaveFillImg.NormalMode();
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }
        });
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
        Debug.Log("CloudSaveGui 打开了");
        // Clears any flag left set earlier, so the buttons work again each time the panel opens.
        ResetTansStatus();
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
        ResetTansStatus();
        Debug.Log("CloudSaveGui 关闭了");
    }

    public void FailureSaveOrLoadPop()
    {
        Debug.Log("上传或下载失败弹窗");
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, "存档上传/下载似乎问题，请检查网络情况后重试", 1, new Color[] { Color.green }, new string[] { "好的" }, delegate (int button)
        {
            if (button == 0)
            {
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }
        });
    }

    public void FailureUserLoginPop()
    {
        Debug.Log("用户云存账号登录失败弹窗");
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, "云存账号登录失败，请登录后重试", 1, new Color[] { Color.green }, new string[] { "好的" }, delegate (int button)
        {
            if (button == 0)
            {
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }
        });
    }

    //关闭的时候调用重置状态 ，和 点击左右按钮后调用重置状态
    public void ResetTansStatus()
    {
        // Clearing the flags is what re-enables both buttons. NormalMode fills the images at once,
        // but a running flash only stops five seconds later.
        isLoading = false;
        isSaving = false;

        LoadFillImg.NormalMode();
        SaveFillImg.NormalMode();
        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 重置传输状态UI   ");
    }

    //显示上传或下载成果的提示文本
    public void ShowSuccessTipText(bool isLoad)
    {
        //下载结束
        if (isLoad)
        {
            // The coroutine waits 0.2 seconds, then shows the text for five seconds before hiding
            // it.
            StartCoroutine(FlashTipCor("下载成功"));
        }
        //上传结束
        else
        {
            StartCoroutine(FlashTipCor("上传成功"));
        }
    }
    IEnumerator FlashTipCor(string para)
    {
        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 显示上传状态   ");
        yield return new WaitForSeconds(0.2f);
        TipText.gameObject.SetActive(true);
        TipText.text = para;
        yield return new WaitForSeconds(5f);
        TipText.gameObject.SetActive(false);
    }

}
