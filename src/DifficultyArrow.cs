using UnityEngine;
using UnityEngine.UI;

/// <summary>The arrow that shows a lane's difficulty as it comes.</summary>
public class DifficultyArrow : MonoBehaviour
{
	public Text text;

	public Image arrowImage;

	public Animator animator;

	public void ShowDifficulty(string text, Color color)
	{
		this.text.text = text;
		arrowImage.color = color;
		animator.SetTrigger("Show");
	}
}
