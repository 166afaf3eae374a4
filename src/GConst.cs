using System.Collections.Generic;
using UnityEngine;

public static class GConst
{
	public enum Level
	{
		Level_Splash = 0,
		Level_MainMenu = 1,
		Level_Tutorial = 2,
		Level_Forest = 3,
		Level_Castle = 4,
		Level_Mines = 5,
		Level_Portals = 6,
		Level_Christmas = 7,
		Level_Halloween = 8,
		Level_Desert = 9,
		Level_Lava = 10,
		Level_Sky = 11,
		Level_Beanstalk = 12
	}

	public class LevelInfo
	{
		public string sceneName;

		public string levelNameKey;

		public int levelUnlockCost;

		public float difficultyXPMultiplier;

		public LevelInfo(string sceneName, string levelNameKey, int levelUnlockCost, float difficultyXPMultiplier)
		{
			this.sceneName = sceneName;
			this.levelNameKey = levelNameKey;
			this.levelUnlockCost = levelUnlockCost;
			this.difficultyXPMultiplier = difficultyXPMultiplier;
		}
	}

	public static bool ChineseOnlyBuild = true;

	public static bool OuyaBuild = false;

	public static bool UseAmazonIAP = false;

	public static bool ChinaMobile = false;

	public static bool UseChineseLmMob = false;

	public static bool AmazonStreamingBox = false;

	/// <summary>
	/// The demo locks are saved values that a bought pack clears; with nothing saved, as in this build, they are off.
	/// </summary>
	public static bool DemoModeLevels
	{
		get
		{
			return PrefsWriter.GetValue("DEMO_MODE_LVLS", false);
		}
	}

	public static bool DemoModeCharacters
	{
		get
		{
			return PrefsWriter.GetValue("DEMO_MODE_CHARACTERS", false);
		}
	}

	public static int DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX = 8;

	public const int Level_Count = 13;

	/// <summary>
	/// Levels 0 and 1 are the splash and the main menu, not played; the unlock cost is in points.
	/// </summary>
	public static Dictionary<Level, LevelInfo> levelInfo = new Dictionary<Level, LevelInfo>
	{
		{ Level.Level_Splash, new LevelInfo("Splash", "LEVEL_SPLASH", 0, 1f) },
		{ Level.Level_MainMenu, new LevelInfo("MainMenu", "LEVEL_MAIN_MENU", 0, 1f) },
		{ Level.Level_Tutorial, new LevelInfo("Tutorial", "LEVEL_TUTORIAL", 0, 0.8f) },
		{ Level.Level_Forest, new LevelInfo("Forest", "LEVEL_FOREST", 10, 1f) },
		{ Level.Level_Castle, new LevelInfo("Castle", "LEVEL_CASTLE", 15, 1.1f) },
		{ Level.Level_Mines, new LevelInfo("Mines", "LEVEL_MINES", 20, 1.2f) },
		{ Level.Level_Portals, new LevelInfo("Portals", "LEVEL_PORTALS", 25, 1.3f) },
		{ Level.Level_Christmas, new LevelInfo("Christmas", "LEVEL_CHRISTMAS", 30, 1.4f) },
		{ Level.Level_Halloween, new LevelInfo("Halloween", "LEVEL_HALLOWEEN", 35, 1.5f) },
		{ Level.Level_Desert, new LevelInfo("Desert", "LEVEL_DESERT", 40, 1.6f) },
		{ Level.Level_Lava, new LevelInfo("Lava", "LEVEL_LAVA", 45, 1.7f) },
		{ Level.Level_Sky, new LevelInfo("Sky", "LEVEL_SKY", 50, 1.8f) },
		{ Level.Level_Beanstalk, new LevelInfo("Beanstalk", "LEVEL_BEANSTALK", 60, 2f) }
	};

	/// <summary>
	/// XP factor of each prestige rank, indexed by the rank minus one.
	/// </summary>
	public static float[] PRESTIGE_MODE_MULTIPLIER = new float[] { 1.25f, 1.5f, 1.75f, 2f };

	/// <summary>
	/// The first four are unlocked from the start; the others unlock in this order as muffins are
	/// collected.
	/// </summary>
	public static PlayerType.CharacterType[] UNLOCK_ORDER = new PlayerType.CharacterType[]
	{
		PlayerType.CharacterType.Knight,
		PlayerType.CharacterType.Archer,
		PlayerType.CharacterType.Bomber,
		PlayerType.CharacterType.Ninja,
		PlayerType.CharacterType.Viking,
		PlayerType.CharacterType.Wizard,
		PlayerType.CharacterType.Health,
		PlayerType.CharacterType.Pirate,
		PlayerType.CharacterType.Samurai,
		PlayerType.CharacterType.Bull,
		PlayerType.CharacterType.Cowboy,
		PlayerType.CharacterType.Robot,
		PlayerType.CharacterType.PerkSlots,
		PlayerType.CharacterType.Caveman,
		PlayerType.CharacterType.Astronaut,
		PlayerType.CharacterType.Gladiator,
		PlayerType.CharacterType.Musketeer,
		PlayerType.CharacterType.Chef,
		PlayerType.CharacterType.Lumberjack,
		PlayerType.CharacterType.Jester,
		PlayerType.CharacterType.SnowMan
	};

	/// <summary>
	/// Moves texts for the Korean layout; this build has no Korean texts, so it does nothing.
	/// </summary>
	public static void PrepForKorean(Transform parent, GameObject textObject, float offset)
	{
	}
}
