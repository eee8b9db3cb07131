/// <summary>Unlocks the platform's character achievements by the number of characters owned.</summary>
public static class AchievementController
{
	/// <summary>Characters to own for each achievement, in order.</summary>
	public static readonly int[] CharacterAchievementCounts = { 3, 6, 12 };

	public static void CheckForCharacterAcquisitionAchievements(bool value = false)
	{
		int owned = SaveManager.Instance.GetAllOwnedCharacters().Count;
		foreach (int count in CharacterAchievementCounts)
		{
			if (owned >= count)
			{
				PluginManager.Instance.GamePlatform.UnlockAchievement("characters_" + count);
			}
		}
	}
}
