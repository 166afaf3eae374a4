/*
 * Platform hooks: one only writes a log line, the other opens a store URL through the system.
 */
using UnityEngine;

public static class ConditionalCompile
{
	public static void GADeviceModelAndOS()
	{
		Debug.Log("ConditionalCompile GADeviceModelAndOS");
	}

	public static void GoToGameRatingPage()
	{
		Application.OpenURL("market://details");
	}
}
