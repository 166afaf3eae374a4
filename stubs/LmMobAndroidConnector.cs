// Stand-in for the LmMob offer-wall plugin: each request is recorded and logged, no offer wall opens.
using System.Collections.Generic;
using UnityEngine;

public class LmMobAndroidConnector
{
	public static LmMobAndroidConnector Instance = new LmMobAndroidConnector();

	public static List<string> requests = new List<string>();

	public void ShowOfferWall()
	{
		requests.Add("ShowOfferWall");
		Debug.Log("LmMobAndroidConnector ShowOfferWall");
	}
}
