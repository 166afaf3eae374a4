// Stand-in for the Google Play billing plugin: requests are recorded and logged, no answer comes back (unpaid).
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	public static List<string> requests = new List<string>();

	public static void purchaseProduct(string sku)
	{
		requests.Add("purchaseProduct " + sku);
		Debug.Log("GoogleIAB purchaseProduct " + sku);
	}

	public static void consumeProduct(string sku)
	{
		requests.Add("consumeProduct " + sku);
		Debug.Log("GoogleIAB consumeProduct " + sku);
	}
}
