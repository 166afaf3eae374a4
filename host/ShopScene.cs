using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's shop as the scene file holds it, inactive until a menu button shows it.
/// </summary>
public static class ShopScene
{
	public static GameObject Build(Transform parent)
	{
		GameObject root = new GameObject("ShopLayer");
		root.transform.SetParent(parent, false);
		root.SetActive(false);
		root.AddComponent<AudioSource>().clip = AudioClip.Create("ShopClose", 4410, 1, 44100, false);
		ShopLayer shop = root.AddComponent<ShopLayer>();
		string yuan = Language.Instance.GetText("YUAN");
		string bought = Language.Instance.GetText("BOUGHT");
		shop.m_chongzhiButton = Tab(root, "ChongzhiButton");
		shop.m_daojuButton = Tab(root, "DaojuButton");
		shop.m_libaoButton = Tab(root, "LibaoButton");
		string[] panels = { "ChongzhiPanel", "DaojuPanel", "LibaoPanel" };
		for (int i = 0; i < 3; i++)
		{
			shop.m_panels[i] = Child(root, panels[i], i == 0);
		}
		for (int i = 0; i < 12; i++)
		{
			shop.m_objectsTips[i] = Child(shop.m_panels[i < 6 ? 0 : i < 9 ? 1 : 2], "FirstPayTip" + i);
		}
		shop.m_thirdPayObj = Child(shop.m_panels[0], "ThirdPayObj0", false);
		shop.m_thirdPayObj1 = Child(shop.m_panels[1], "ThirdPayObj1", false);
		shop.m_thirdPayObj2 = Child(shop.m_panels[2], "ThirdPayObj2", false);

		shop.m_buyBYObj = Child(shop.m_panels[0], "BuyBY");
		shop.m_getBYParentObj = Child(shop.m_panels[0], "GetBYParent");
		shop.m_getBYPointObj = Child(shop.m_getBYParentObj, "GetBYPoint");
		shop.m_hadGetBYObj = Child(shop.m_getBYParentObj, "HadGetBY");
		shop.m_showGetUiButton = Child<Button>(shop.m_getBYParentObj, "ShowGetUIButton");
		shop.m_byxqObj = Child(root, "BYDetails", false);
		shop.m_byPurchaseButton = Child<Button>(shop.m_byxqObj, "BYPurchaseButton");
		shop.m_byGetButton = Child<Button>(shop.m_byxqObj, "BYGetButton");

		shop.m_obj = Child(shop.m_panels[1], "SBGift");
		shop.m_buyObjButton = Child<Button>(shop.m_obj, "SBGiftButton");
		shop.m_hadBuyObj = Child(shop.m_obj, "SBGiftBought", false);
		shop.m_thirdBuyObj = Child(shop.m_obj, "SBGiftThirdBuy", false);

		shop.m_button0 = Child<Button>(shop.m_panels[2], "Libao0Button");
		shop.m_price0 = Label(shop.m_button0.gameObject, "Libao0Price", "6" + yuan);
		shop.m_hadBuy0 = Label(shop.m_button0.gameObject, "Libao0Bought", bought, false);
		shop.m_buttonSB = Child<Button>(shop.m_panels[2], "Libao1Button");
		shop.m_priceSB = Label(shop.m_buttonSB.gameObject, "Libao1Price", "6" + yuan);
		shop.m_hadBuySB = Label(shop.m_buttonSB.gameObject, "Libao1Bought", bought, false);
		shop.m_button2 = Child<Button>(shop.m_panels[2], "Libao2Button");
		shop.m_price2 = Label(shop.m_button2.gameObject, "Libao2Price", "6" + yuan);
		shop.m_hadBuy2 = Label(shop.m_button2.gameObject, "Libao2Bought", bought, false);

		shop.m_thirdPayTip = Label(root, "ThirdPayTip", Language.Instance.GetText("THIRD_PAY_TIP"), false);
		shop.m_thirdShowButton = Child(root, "ThirdShowButton", false);
		shop.m_giftLayer = Child(root, "GiftLayer", false);
		shop.m_thirdPayPrice = Label(shop.m_giftLayer, "ThirdPayPrice", string.Empty);
		shop.m_yuanText = Label(shop.m_giftLayer, "YuanText", yuan, false);
		for (int i = 0; i < 3; i++)
		{
			shop.m_getButton[i] = Child(shop.m_giftLayer, "GiftGet" + i, false);
			shop.m_hadGetButton[i] = Child(shop.m_giftLayer, "GiftGot" + i, false);
		}

		shop.m_xiangQ = Child(root, "ShopDetails", false);
		shop.m_payTip = Child(root, "PayTip", false);
		BuyTip tip = shop.m_payTip.AddComponent<BuyTip>();
		tip.successObj = Child(shop.m_payTip, "PaySuccess", false);
		tip.failObj = Child(shop.m_payTip, "PayFailed", false);
		return root;
	}

	private static Button Tab(GameObject parent, string name)
	{
		Button tab = Child<Button>(parent, name);
		tab.gameObject.AddComponent<Image>();
		return tab;
	}

	private static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		child.SetActive(active);
		return child;
	}

	private static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Child(parent, name, active).AddComponent<T>();
	}

	private static Text Label(GameObject parent, string name, string text, bool active = true)
	{
		Text label = Child<Text>(parent, name, active);
		label.text = text;
		return label;
	}
}
