/*
 * Cycles a random character sprite on this object's BallSpriteAnimation in a loop: the sprite
 * grows from zero, blinks a few times, shrinks back to zero, and then another character is picked.
 * Initializer polls every frame until Database.Instance exists and then fills characterList once.
 * Switch waits for that list before its loop starts. Both coroutines are started again on each
 * OnEnable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BallSpriteAnimation))]
public class CharacterButton : MonoBehaviour
{
	private List<string> characterList;

	private BallSpriteAnimation anim;

	private void OnEnable()
	{
		anim = GetComponent<BallSpriteAnimation>();

		StartCoroutine(Initializer());
		StartCoroutine(Switch());
	}

	private IEnumerator Switch()
	{
		// Switch starts in the same frame as Initializer, so it waits for the character list.
		while (characterList == null)
			yield return null;
		while (enabled)
		{
			// The loop ends for good if the animation is gone or the object is inactive; only a
			// later OnEnable restarts it.
			if (anim == null || !gameObject.activeInHierarchy || characterList == null)
				yield break;

			// The integer Random.Range excludes its maximum, so the index runs from 0 to Count-1.
			anim.Initialize(characterList[Random.Range(0, characterList.Count)]);

			Vector3 scale = Vector3.zero;
			Vector3 step = Vector3.one * 0.05f;
	
			while (scale.sqrMagnitude < 2)
			{
				anim.transform.localScale = scale;
				yield return null;
				scale += step;
			}

			scale = Vector3.one;
			anim.transform.localScale = Vector3.one;

			// The integer maximum is exclusive, so this gives 1 to 4 blinks.
			int blinks = Random.Range(1,5);
			while (blinks-- > 0)
			{
				anim.Blink();
				yield return new WaitForSeconds(Random.Range(0.5f,2));
			}

			while (scale.x > 0)
			{
				anim.transform.localScale = scale;
				yield return new WaitForFixedUpdate();
				scale -= step;
			}

			// Forces an exact zero, since the repeated float subtraction of 0.05 may not land on
			// it.
			anim.transform.localScale = Vector3.zero;

		}
	}

	private IEnumerator Initializer()
	{
		while (true)
		{
			if (Database.Instance != null && characterList == null)
			{
				LoadAllCharacter();
				break;
			}
			else
				yield return null;
		}
	}

	private void LoadAllCharacter()
	{
		characterList = new List<string>();
		foreach(Database.CharacterEntry entry in Database.Instance.GetAllCharacters())
		{
			// Characters flagged onlyVideoAd are never shown here.
			if (!entry.character.onlyVideoAd)
				characterList.Add(entry.character.spriteResourceName);
		}
	}

	
}
