using UnityEngine;

public static class DebugMuffin
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	/// <summary>
	/// The stats pop-ups of development builds are off in this build.
	/// </summary>
	public static bool StatsDebugEnabled()
	{
		return false;
	}
}
