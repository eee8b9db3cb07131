/*
 * Shows points as "current/total" on a slider and lights each star whose threshold slider the
 * progress has reached, raising onLightUpStarsEvent with the star's index only when that star
 * turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ProgressBar : MonoBehaviour
{
    public Text progressText;
    public Slider progressSlider;
    public Slider[] starSliders;
    public Image[] starFullImages;

    public Action<int> onLightUpStarsEvent = (int a) => {};

    public void SetTotalPointsProgresss (int current, int total, bool lightUpStars = true)
    {
        progressText.text = current + "/" + total;
        // InverseLerp clamps to 0–1, e.g. 30 of 60 gives 0.5; a total of 0 gives 0.
        float progressPercent = Mathf.InverseLerp (0, total, current);
        progressSlider.value = progressPercent;

        for (int i = 0; i < starSliders.Length; i++) {
            if (lightUpStars && progressPercent >= starSliders [i].value) {
                if (!starFullImages[i].gameObject.activeSelf)
                {
                    onLightUpStarsEvent(i);
                }
                
                starFullImages [i].gameObject.SetActive (true);
            } else
                starFullImages [i].gameObject.SetActive (false);
        }
    }

    public void SetStarValue (int index, int count, int total)
    {
        // Star thresholds use the same fraction, e.g. a star at 45 of 60 points sits at 0.75.
        float ratioo = Mathf.InverseLerp (0, total, count);
        starSliders [index].value = ratioo;
    }
}
