// Stand-in for the OUYA ODK store plugin: the store never finishes its setup, so nothing can be bought; requests are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class OuyaSDK
{
	public static List<string> requests = new List<string>();

	public interface IGetProductsListener
	{
	}

	public interface IPurchaseListener
	{
	}

	public class Product
	{
		public string identifier;

		public string name;

		public int priceInCents;

		public int getPriceInCents()
		{
			return this.priceInCents;
		}
	}

	public class Purchasable
	{
		public string productId;

		public Purchasable(string productId)
		{
			this.productId = productId;
		}
	}

	public static bool isIAPInitComplete()
	{
		return false;
	}

	public static void requestProductList(List<Purchasable> purchasables)
	{
		requests.Add("requestProductList " + purchasables.Count);
		Debug.Log("OuyaSDK requestProductList " + purchasables.Count);
	}

	public static void requestPurchase(Purchasable purchasable)
	{
		requestPurchase(purchasable.productId);
	}

	public static void requestPurchase(string productId)
	{
		requests.Add("requestPurchase " + productId);
		Debug.Log("OuyaSDK requestPurchase " + productId);
	}
}
