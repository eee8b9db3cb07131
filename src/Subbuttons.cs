using UnityEngine;

/// <summary>A group of buttons that folds out of another button.</summary>
public class Subbuttons : MonoBehaviour
{
	public Animator animator;

	public bool IsOpened { get; private set; }

	public void Open()
	{
		IsOpened = true;
		animator.SetBool("Open", true);
	}

	public void Close()
	{
		IsOpened = false;
		animator.SetBool("Open", false);
	}

	public void Toggle()
	{
		if (IsOpened)
		{
			Close();
		}
		else
		{
			Open();
		}
	}

	/// <summary>Folds the buttons in at once.</summary>
	public void Reset()
	{
		IsOpened = false;
		animator.Play("Closed", 0, 1f);
	}
}
