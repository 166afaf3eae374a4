/*
 * Static hooks with empty bodies, so calling SetTimeout or RestoreTimeout changes nothing.
 */
using UnityEngine;

public class ScreenTimeoutConfig : MonoBehaviour {

	public static void SetTimeout(int millisec)
	{

	}
	
	public static void RestoreTimeout()
	{

	}
}
