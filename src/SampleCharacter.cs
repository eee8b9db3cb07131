using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A character shown on the character select screen: its ball, its cap and its fade.</summary>
public class SampleCharacter : MonoBehaviour
{
	public CharacterId id;

	public Animator ballAnimator;

	public Image ballImage;

	public Image capImage;

	public CanvasGroup canvasGroup;

	public Action<CharacterId> onCreatedCharacter = (CharacterId id) => { };

	public Action<CharacterId> onSelected = (CharacterId id) => { };

	public void Initialize()
	{
		ballAnimator.Play("Idle");
	}

	public void SetBallSprite(string spriteName, CharacterId id)
	{
		this.id = id;
		ballImage.sprite = Resources.Load<Sprite>(spriteName);
	}

	/// <summary>Green cap for the character in use, white for an owned one, grey for one not owned.</summary>
	public void SetCapColor(bool owned, bool used)
	{
		capImage.color = used ? Color.green : owned ? Color.white : Color.grey;
	}

	public void SetAlpha(float alpha)
	{
		canvasGroup.alpha = alpha;
	}

	public void Selected(bool selected)
	{
		ballAnimator.SetBool("Selected", selected);
		if (selected)
		{
			onSelected(id);
		}
	}

	/// <summary>Plays the ball's appearance after the delay, then reports it created.</summary>
	public void StartBeginAnimation(float delay)
	{
		StartCoroutine(BeginAnimation(delay));
	}

	private IEnumerator BeginAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		ballAnimator.SetTrigger("Begin");
		onCreatedCharacter(id);
	}

	public void StartEndAnimation()
	{
		ballAnimator.SetTrigger("End");
	}
}
