using UnityEngine;
using UnityEngine.UI;

/// <summary>A character's ball as a sprite, which blinks now and then.</summary>
public class BallSpriteAnimation : MonoBehaviour
{
	public Image image;

	public Animator animator;

	public void Initialize(string spriteResourceName)
	{
		image.sprite = Resources.Load<Sprite>(spriteResourceName);
	}

	public void Blink()
	{
		animator.SetTrigger("Blink");
	}
}
