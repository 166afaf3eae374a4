// Stand-in for the China Mobile billing plugin: requests are recorded and logged, nothing is paid.
using System.Collections.Generic;
using UnityEngine;

public class CmBillingAndroid
{
	public static CmBillingAndroid Instance = new CmBillingAndroid();

	public static List<string> requests = new List<string>();

	public void RunBillingView(bool useSms, bool repeated, string productId)
	{
		requests.Add("RunBillingView " + useSms + " " + repeated + " " + productId);
		Debug.Log("CmBillingAndroid RunBillingView " + productId);
	}
}
