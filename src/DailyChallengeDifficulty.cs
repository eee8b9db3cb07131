public enum DailyChallengeDifficulty { Unselected, Easy, Medium, Hard, Zero }
