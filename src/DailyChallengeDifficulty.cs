/// <summary>The daily challenge's difficulty; Zero, like Unselected, means none is chosen yet.</summary>
public enum DailyChallengeDifficulty { Unselected, Easy, Medium, Hard, Zero = Unselected }
