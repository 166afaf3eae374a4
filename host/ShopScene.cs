/*
 * Builds the shop under the given parent, inactive as a whole. Within it, only the first of the
 * three panels starts active. The localized YUAN and BOUGHT strings are read once and reused in
 * the price and bought labels, so Language.Instance has to be ready before Build runs. The index
 * writes into m_panels, m_objectsTips, m_getButton and m_hadGetButton require ShopLayer to hold
 * arrays of at least 3, 12, 3 and 3 entries. Tab, Child and Label are small wrappers that add one
 * component to a new child object.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

/// <summary>
/// The main menu's shop as the scene file holds it, inactive until a menu button shows it.
/// </summary>
public static class ShopScene
{
	public static void Build(Transform parent)
	{
		GameObject root = Make("ShopLayer", parent, false);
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
			// Only panel 0 starts active.
			shop.m_panels[i] = Make(panels[i], root.transform, i == 0);
		}
		for (int i = 0; i < 12; i++)
		{
			// Tips 0–5 go in panel 0, tips 6–8 in panel 1 and tips 9–11 in panel 2. For example, i
			// = 7 fails the i < 6 test and passes i < 9, so it lands in panel 1.
			shop.m_objectsTips[i] = Make("FirstPayTip" + i, shop.m_panels[i < 6 ? 0 : i < 9 ? 1 : 2].transform);
		}
		shop.m_thirdPayObj = Make("ThirdPayObj0", shop.m_panels[0].transform, false);
		shop.m_thirdPayObj1 = Make("ThirdPayObj1", shop.m_panels[1].transform, false);
		shop.m_thirdPayObj2 = Make("ThirdPayObj2", shop.m_panels[2].transform, false);

		shop.m_buyBYObj = Make("BuyBY", shop.m_panels[0].transform);
		shop.m_getBYParentObj = Make("GetBYParent", shop.m_panels[0].transform);
		shop.m_getBYPointObj = Make("GetBYPoint", shop.m_getBYParentObj.transform);
		shop.m_hadGetBYObj = Make("HadGetBY", shop.m_getBYParentObj.transform);
		shop.m_showGetUiButton = Child<Button>(shop.m_getBYParentObj, "ShowGetUIButton");
		shop.m_byxqObj = Make("BYDetails", root.transform, false);
		shop.m_byPurchaseButton = Child<Button>(shop.m_byxqObj, "BYPurchaseButton");
		shop.m_byGetButton = Child<Button>(shop.m_byxqObj, "BYGetButton");

		shop.m_obj = Make("SBGift", shop.m_panels[1].transform);
		shop.m_buyObjButton = Child<Button>(shop.m_obj, "SBGiftButton");
		shop.m_hadBuyObj = Make("SBGiftBought", shop.m_obj.transform, false);
		shop.m_thirdBuyObj = Make("SBGiftThirdBuy", shop.m_obj.transform, false);

		shop.m_button0 = Child<Button>(shop.m_panels[2], "Libao0Button");
		// The price reads "6" followed by the localized YUAN text. Each bought label beside it
		// starts inactive.
		shop.m_price0 = Label(shop.m_button0.gameObject, "Libao0Price", "6" + yuan);
		shop.m_hadBuy0 = Label(shop.m_button0.gameObject, "Libao0Bought", bought, false);
		shop.m_buttonSB = Child<Button>(shop.m_panels[2], "Libao1Button");
		shop.m_priceSB = Label(shop.m_buttonSB.gameObject, "Libao1Price", "6" + yuan);
		shop.m_hadBuySB = Label(shop.m_buttonSB.gameObject, "Libao1Bought", bought, false);
		shop.m_button2 = Child<Button>(shop.m_panels[2], "Libao2Button");
		shop.m_price2 = Label(shop.m_button2.gameObject, "Libao2Price", "6" + yuan);
		shop.m_hadBuy2 = Label(shop.m_button2.gameObject, "Libao2Bought", bought, false);

		// Uses the localized text but starts inactive.
		shop.m_thirdPayTip = Label(root, "ThirdPayTip", Language.Instance.GetText("THIRD_PAY_TIP"), false);
		shop.m_thirdShowButton = Make("ThirdShowButton", root.transform, false);
		shop.m_giftLayer = Make("GiftLayer", root.transform, false);
		// Starts with empty text.
		shop.m_thirdPayPrice = Label(shop.m_giftLayer, "ThirdPayPrice", string.Empty);
		shop.m_yuanText = Label(shop.m_giftLayer, "YuanText", yuan, false);
		// Three get/got pairs under the gift layer, all inactive.
		for (int i = 0; i < 3; i++)
		{
			shop.m_getButton[i] = Make("GiftGet" + i, shop.m_giftLayer.transform, false);
			shop.m_hadGetButton[i] = Make("GiftGot" + i, shop.m_giftLayer.transform, false);
		}

		shop.m_xiangQ = Make("ShopDetails", root.transform, false);
		shop.m_payTip = Make("PayTip", root.transform, false);
		BuyTip tip = shop.m_payTip.AddComponent<BuyTip>();
		tip.successObj = Make("PaySuccess", shop.m_payTip.transform, false);
		tip.failObj = Make("PayFailed", shop.m_payTip.transform, false);
	}

	private static Button Tab(GameObject parent, string name)
	{
		// Each tab gets an Image in addition to its Button.
		Button tab = Child<Button>(parent, name);
		tab.gameObject.AddComponent<Image>();
		return tab;
	}

	/// <summary>
	/// Children made this way are active unless the caller says otherwise.
	/// </summary>
	private static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Make(name, parent.transform, active).AddComponent<T>();
	}

	private static Text Label(GameObject parent, string name, string text, bool active = true)
	{
		Text label = Child<Text>(parent, name, active);
		label.text = text;
		return label;
	}
}
