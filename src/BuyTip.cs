/*
 * Each time it is enabled, shows either the success object or the failure object, chosen by the
 * static purchase flag, which must be set before enabling.
 */
using UnityEngine;

public class BuyTip : MonoBehaviour
{
	public static bool m_purchaseState;

	public GameObject successObj;

	public GameObject failObj;

	private void OnEnable()
	{
		this.successObj.SetActive(BuyTip.m_purchaseState);
		this.failObj.SetActive(!BuyTip.m_purchaseState);
	}
}
