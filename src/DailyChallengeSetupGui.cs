/*
 * Lets a tester type a seed, tile count and coin count and weight easy, medium and hard sections
 * with three sliders, showing each slider's share of their total. Start restores the last entries
 * from SaveManager. ButtonGo writes them back, parses the fields, and loads the game scene with a
 * DailyChallengeData built from the parsed numbers and the slider shares. SliderValueChanged
 * recomputes the shares whenever it is called.
 */
using System;
using System.Collections;
using UMU;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeSetupGui : MonoBehaviour
{

	public InputField seedInputField;
	public InputField tilesInputField;
	public InputField coinsInputField;

	public Slider easySlider;
	public Slider mediumSlider;
	public Slider hardSlider;

	public Text easyText;
	public Text mediumText;
	public Text hardText;

	private float easyValue;
	private float mediumValue;
	private float hardValue;

	void Start ()
	{
		// Shares are computed from the sliders' current values, before the saved values are
		// assigned below.
		CalculateValues ();

		seedInputField.text = SaveManager.Instance.ExpandSave_Get_seedInputFieldText ();
		tilesInputField.text = SaveManager.Instance.ExpandSave_Get_tilesInputFieldText ();
		coinsInputField.text = SaveManager.Instance.ExpandSave_Get_coinsInputFieldText ();
		easySlider.value = SaveManager.Instance.ExpandSave_Get_easySliderValue ();
		mediumSlider.value = SaveManager.Instance.ExpandSave_Get_mediumSliderValue ();
		hardSlider.value = SaveManager.Instance.ExpandSave_Get_hardSliderValue ();
	}

	private void CalculateValues()
	{
		// Example: sliders 1, 1 and 2 give a sum of 4 and shares 0.25, 0.25 and 0.50, shown with
		// two decimals by the "F" format; if all three sliders are zero, each share is NaN.
		float sum = easySlider.value + mediumSlider.value + hardSlider.value;
		easyValue = easySlider.value / sum;
		mediumValue = mediumSlider.value / sum;
		hardValue = hardSlider.value / sum;

		easyText.text = easyValue.ToString("F");
		mediumText.text = mediumValue.ToString("F");
		hardText.text = hardValue.ToString("F");
	}

	public void SliderValueChanged()
	{
		CalculateValues ();
	}

	public void ButtonGo()
	{
		// Entries are saved before parsing, so they persist even if a conversion below throws.
		SaveManager.Instance.ExpandSave_Set_seedInputFieldText (seedInputField.text);
		SaveManager.Instance.ExpandSave_Set_tilesInputFieldText (tilesInputField.text);
		SaveManager.Instance.ExpandSave_Set_coinsInputFieldText (coinsInputField.text);
		SaveManager.Instance.ExpandSave_Set_easySliderValue (easySlider.value);
		SaveManager.Instance.ExpandSave_Set_mediumSliderValue (mediumSlider.value);
		SaveManager.Instance.ExpandSave_Set_hardSliderValue (hardSlider.value);
		Hashtable data = new Hashtable ();

		// Convert.ToInt32 throws FormatException on empty or non-numeric text.
		var seed = Convert.ToInt32 (seedInputField.text);
		var tiles = Convert.ToInt32 (tilesInputField.text);
		var coins = Convert.ToInt32 (coinsInputField.text);
		// The difficulty argument is always Medium here, whatever the slider weights are.
		DailyChallengeData challenge = new DailyChallengeData (seed,easyValue,mediumValue, hardValue, tiles, coins, DailyChallengeDifficulty.Medium);
		// Same key the difficulty select panel uses to hand challenge data to the game scene.
		data ["dailyChallenge"] = challenge;

		SceneLoader.LoadLevel (GameController.GameScene, true, data, true);
		SceneLoader.ActivateLevel ();
	}
}
