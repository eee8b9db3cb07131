using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives an Image's fillAmount to show a looping fill while a transfer is in progress.
/// </summary>
public class FillImgControl : MonoBehaviour
{
    private Image img;
    public Image Img
    {
        get
        {
            if (img == null)
            {
                img = GetComponent<Image>();
            }
            return img;
        }
    }

    /// <summary>
    /// 外部调用 - 开启闪烁效果
    /// </summary>
    public void FlashMode()
    {
        // A close still pending from NormalMode is called off, so the running loop shows this
        // transfer; the guard stops a second coroutine from starting while one is already running.
        CancelInvoke("FlashClose");
        if (isFlashing == false)
        {
            Img.fillAmount = 0;
            isFlashing = true;
            imgCor = StartCoroutine(FlashCor());
        }
    }
    /// <summary>
    /// 外部调用 - 关闭闪烁效果
    /// </summary>
    public void NormalMode()
    {
        Img.fillAmount = 1;

        if (isFlashing == true)
        {
            // After a flash, the loop keeps running for 5 more seconds before it stops, so the
            // fill may cycle again after this call set it to 1.
            Invoke("FlashClose", 5);
        }
    }

    private void FlashClose()
    {

        StopCoroutine(imgCor);
        isFlashing = false;
        Img.fillAmount = 1;

    }



    public bool isFlashing = false;
    Coroutine imgCor;
    public float FlashTotalSeconds = 2.5f;
    public float FlashIntervalSeconds = 0.1f;




    IEnumerator FlashCor()
    {
        yield return null;
        float Cumulative = 0;

        while (true)
        {
            yield return new WaitForSeconds(FlashIntervalSeconds);
            Cumulative += FlashIntervalSeconds;
            // The elapsed seconds are used directly as the lerp factor, so one fill takes about 1
            // second: 10 steps of 0.1. FlashTotalSeconds is not read here.
            Img.fillAmount = Mathf.Lerp(0, 1, Cumulative);
            Img.fillAmount = Mathf.Clamp(Img.fillAmount, 0, 1);

            // Wraps back to empty once full, so the fill repeats until FlashClose stops it.
            if (Img.fillAmount >= 1)
            {
                Img.fillAmount = 0;
                Cumulative = 0;
            }

        }
    }

}
