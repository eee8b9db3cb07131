/*
 * Builds the level buttons for one level pack inside gridLayout. ShowLevelPack first destroys the
 * existing LevelButton children. It then instantiates one button per level resource, passing each
 * its saved points, stars, completion percent and lock state from SaveManager. It returns the
 * first button so a caller can give it focus.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelGrid : MonoBehaviour {

	public LevelButton levelButtonprefab;

	public GridLayoutGroup gridLayout;

	public GameObject ShowLevelPack(LevelSelectGui levelSelectGui, int packNumber, LevelPack levelPack, bool waitForAnim)
	{
		Clear();

		GameObject firstlevelButon = null;
		for (int i = 0; i < levelPack.levelResources.Length; i++)
		{
			int pointGet = SaveManager.Instance.GetLevelProgress(packNumber, i).pointsCollected;
			int pointNeed = ConfigDatabase.Instance.pointsConfig.TotalPoints;
			int starNumber = SaveManager.Instance.GetCollectedStarsForLevel(packNumber, i);
			SaveData.LevelProgressSave levelProgress = SaveManager.Instance.GetLevelProgress(packNumber, i);
			// The saved percent is a fraction; for example 0.456 becomes 46.
			int percent = Mathf.RoundToInt(100f * levelProgress.percent);
			bool levelLocked = !SaveManager.Instance.IsLevelUnlcokked(packNumber, i);


			LevelButton levelButton = Instantiate(levelButtonprefab);
			levelButton.transform.SetParent(gridLayout.transform);
			// The scale is reset after reparenting so the button keeps no scale inherited from the
			// transform change.
			levelButton.transform.localScale = Vector3.one;
			levelButton.Setup(levelSelectGui, levelPack.levelResources[i], packNumber, i, pointGet, pointNeed,
				starNumber, levelLocked, percent, waitForAnim);

			if (i == 0)
			{
				firstlevelButon = levelButton.gameObject;
			}
		}

		// This is null when the pack has no level resources.
		return firstlevelButon;
	}

	void Clear()
	{
		LevelButton[] levelButtons = gameObject.GetComponentsInChildren<LevelButton>();
		foreach (LevelButton levelButton in levelButtons)
		{
			// Destroy takes effect at the end of the frame, so the old buttons are still children
			// while the new ones are added.
			Destroy(levelButton.gameObject);
		}
	}
}
