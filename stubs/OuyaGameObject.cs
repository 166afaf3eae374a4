// Stand-in for the OUYA ODK scene object: holds the product ids to offer.
using UnityEngine;

public class OuyaGameObject : MonoBehaviour
{
	public static OuyaGameObject Singleton;

	public string[] Purchasables = new string[0];

	private void Awake()
	{
		Singleton = this;
	}
}
