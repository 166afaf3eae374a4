using UnityEngine;

/// <summary>
/// The game's achievement and loading-tip hooks; this build has no achievement service, so each
/// call is only logged.
/// </summary>
public static class AchievementManager
{
	public static void EnemyLoadingTipsUpdate()
	{
		Debug.Log("AchievementManager EnemyLoadingTipsUpdate");
	}

	public static void PlayerDeadLoadingTipsUpdate(PlayerType playerType)
	{
		Debug.Log("AchievementManager PlayerDeadLoadingTipsUpdate " + playerType);
	}

	public static void PlayerKillLoadingTipsUpdate(PlayerType playerType)
	{
		Debug.Log("AchievementManager PlayerKillLoadingTipsUpdate " + playerType);
	}

	public static void SendCachedAchivements()
	{
		Debug.Log("AchievementManager SendCachedAchivements");
	}
}
