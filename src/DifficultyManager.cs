using UnityEngine;

public static class DifficultyManager
{
	public static int LastRunMuffinsCollected;

	/// <summary>
	/// Muffins collected in one run to unlock each level, indexed by GConst.Level.
	/// </summary>
	private static readonly int[] MUFFINS_TO_UNLOCK = new int[] { 0, 0, 0, 10, 15, 20, 25, 30, 35, 40, 45, 50, 60 };

	private static readonly int[] STAR_HIGHSCORES = new int[] { 10, 25, 50 };

	/// <summary>
	/// One step every 10 muffins, from 0 up to 3.
	/// </summary>
	public static int GetCurrentDifficulty(int muffins)
	{
		return Mathf.Min(muffins / 10, 3);
	}

	public static int MuffinsRequierdToUnlockLevel(int level)
	{
		return MUFFINS_TO_UNLOCK[level];
	}

	/// <summary>
	/// One star for each of 10, 25 and 50 muffins reached, whatever the level.
	/// </summary>
	public static int StarsToShowBasedOnLevelHighscore(int level, int highscore)
	{
		int stars = 0;
		foreach (int score in STAR_HIGHSCORES)
		{
			if (highscore >= score)
			{
				stars++;
			}
		}
		return stars;
	}
}
