using UnityEngine;
using UnityEngine.UI;

/// <summary>A progress ring with its percent: fill and text from a 0..1 progress, in a lane's colour.</summary>
public class DailyProgressPercent : MonoBehaviour
{
	public Image fillImage;

	public Text percentText;

	public void SetProgress(float progress)
	{
		fillImage.fillAmount = progress;
		percentText.text = Mathf.RoundToInt(progress * 100f) + "%";
	}

	public void SetColor(Color color)
	{
		fillImage.color = color;
	}
}
