/*
 * Fills the popup from the Hashtable that MenuSystem.ShowPopupMessage builds. It shows only the
 * first buttonCount buttons with their colors and texts, and hands the index of a pressed button
 * to the stored callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The message popup: an icon, a message and one or two buttons that report their index.</summary>
public class MessagePopup : MenuPanel
{
	public enum IconType { Message, Info, Alert, Question, Coins }

	public const string IconKey = "icon";
	public const string MessageKey = "message";
	public const string ButtonCountKey = "buttonCount";
	public const string ButtonColorsKey = "buttonColors";
	public const string ButtonTextsKey = "buttonTexts";
	public const string CallbackKey = "callback";

	public Text messageText;

	public Button[] buttons;

	public Text[] buttonTexts;

	public IconType icon;

	private Action<int> onButtonPressed;

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		// The casts assume each entry has the type that ShowPopupMessage stores; any other type
		// throws.
		icon = (IconType)data[IconKey];
		messageText.text = (string)data[MessageKey];
		int count = (int)data[ButtonCountKey];
		Color[] colors = (Color[])data[ButtonColorsKey];
		string[] texts = (string[])data[ButtonTextsKey];
		onButtonPressed = (Action<int>)data[CallbackKey];
		// Example: with three buttons and a count of 2, buttons 0 and 1 show and button 2 is
		// hidden. buttonTexts must line up with buttons by index.
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].gameObject.SetActive(i < count);
			if (i < count)
			{
				buttons[i].GetComponent<Image>().color = colors[i];
				buttonTexts[i].text = texts[i];
			}
		}
	}

	public void ButtonPressed(int index)
	{
		if (onButtonPressed != null)
		{
			onButtonPressed(index);
		}
	}
}
