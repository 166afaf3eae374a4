using UnityEngine;

/// <summary>
/// The game's analytics events; this build sends them nowhere and only logs them.
/// </summary>
public static class Analytics
{
	public static void logEvent(string category, string action, string label)
	{
		Debug.Log("Analytics " + category + " " + action + " " + label);
	}

	public static void logEvent(string category, string action, string label, string detail, int value)
	{
		Debug.Log("Analytics " + category + " " + action + " " + label + " " + detail + " " + value);
	}

	public static void logEvent(string category, string action, string label, string detail, string target, int value)
	{
		Debug.Log("Analytics " + category + " " + action + " " + label + " " + detail + " " + target + " " + value);
	}
}
