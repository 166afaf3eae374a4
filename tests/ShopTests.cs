/*
 * Exercises the shop layer of the main menu. Each test opens the layer, runs purchase commands
 * with a chosen pay answer, and checks points, item counts, the third-pay total and other counters
 * kept by the ToolsFun singleton, along with which tips and panels are shown. The pay answer is
 * stored on MUtils before each command, and each step sees the counters left by earlier steps, so
 * the worked totals below add up within each test.
 */
using System.Linq;
using com.csharp.message;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : EngineTest
{
	/// <summary>
	/// Every counter checked here is read through this singleton, and tests also write to it to set
	/// up state before the shop opens.
	/// </summary>
	private static ToolsFun Tools
	{
		get { return ToolsFun.GetInstance(); }
	}

	private static Sprite TabSprite(string name)
	{
		return Obj(name).GetComponent<Image>().overrideSprite;
	}

	private static void OpenShop()
	{
		Load("MainMenu");
		Run("ShopLayer SetActive true");
	}

	/// <summary>
	/// Sets the answer for the next payment and hides the previous PayTip, so AssertTip sees the
	/// tip this command shows, then runs the shop command.
	/// </summary>
	private static void Pay(string answer, string command)
	{
		MUtils.PayAnswer = answer;
		Run("PayTip SetActive false");
		Run("ShopLayer " + command);
	}

	/// <summary>
	/// A tip shows exactly one of PaySuccess and PayFailed, matching the expected outcome.
	/// </summary>
	private static void AssertTip(bool success)
	{
		Assert.True(Active("PayTip"));
		Assert.Equal(success, Active("PaySuccess"));
		Assert.Equal(!success, Active("PayFailed"));
	}

	private static void AssertItems(int item0, int item1, int item2)
	{
		// Compares the three item counts together, so a failure shows all of them.
		Assert.Equal(new[] { item0, item1, item2 }, new[] { Tools.GetItemCount(0), Tools.GetItemCount(1), Tools.GetItemCount(2) });
	}

	[Fact]
	public void TabsShowOnePanelAndDarkenTheOthers()
	{
		// The selected tab has no override sprite, while the other tabs use their dark sprites.
		OpenShop();
		Assert.True(Active("ChongzhiPanel"));
		Assert.False(Active("DaojuPanel") || Active("LibaoPanel") || Active("ThirdPayTip") || Active("ThirdShowButton"));
		Assert.Null(TabSprite("ChongzhiButton"));
		Assert.Equal("daojudark", TabSprite("DaojuButton").name);
		Assert.Equal("libaodark", TabSprite("LibaoButton").name);

		Run("ShopLayer TabelButtonClick 1");
		Assert.True(Active("DaojuPanel"));
		Assert.False(Active("ChongzhiPanel") || Active("LibaoPanel"));
		Assert.Equal("chongzhidark", TabSprite("ChongzhiButton").name);
		Assert.Null(TabSprite("DaojuButton"));

		// A bought first pack is shown as bought, with its price hidden and its button disabled.
		// The third-pay tip and button appear on the pack panel only while gIsThirdPay is set.
		Tools.SetBuyState(0, 1);
		PurchaseAndroid.gIsThirdPay = true;
		// rightTouch and leftTouch wrap around: from panel 1, right gives 2 and then 0, and left
		// goes back to 2 and then 1.
		Run("ShopLayer rightTouch");
		Assert.True(Active("LibaoPanel") && Active("Libao0Bought") && Active("ThirdPayTip") && Active("ThirdShowButton"));
		Assert.False(Active("Libao0Price") || Obj("Libao0Button").GetComponent<Button>().enabled);
		Run("ShopLayer rightTouch");
		Assert.True(Active("ChongzhiPanel"));
		Run("ShopLayer leftTouch");
		Assert.True(Active("LibaoPanel"));
		PurchaseAndroid.gIsThirdPay = false;
		Run("ShopLayer leftTouch");
		Assert.True(Active("DaojuPanel"));
		Assert.False(Active("ThirdPayTip") || Active("ThirdShowButton"));
	}

	[Fact]
	public void BuyPointsCreditsTheTierWhenPaidAndDoublesTheFirstThirdPay()
	{
		OpenShop();
		// With no pay answer set, the pay call is logged and a failure tip is shown, with no
		// points added.
		Run("ShopLayer buyPoint 2");
		Assert.Contains("pay ShopLayer payCallBack 2", MUtils.Calls);
		AssertTip(false);
		Assert.Equal(0, Points);

		Pay("Success", "buyPoint 2");
		AssertTip(true);
		Assert.Equal(15, Points);
		Assert.Contains("PayEvent 2", MUtils.Calls);
		Assert.Equal(0, Tools.GetThirdMoney());
		Assert.True(Active("FirstPayTip2"));

		// Worked case: "Success3" on tier 1 adds 12 points the first time (15 to 27) and 6 the
		// second (27 to 33), and adds 6 to the third-pay total each time. It also sets first pay
		// for index 1 and hides that tip.
		Pay("Success3", "buyPoint 1");
		AssertTip(true);
		Assert.Equal(27, Points);
		Assert.Equal(6, Tools.GetThirdMoney());
		Assert.Equal(1, Tools.GetFirstPay(1));
		Assert.False(Active("FirstPayTip1"));
		Pay("Success3", "buyPoint 1");
		Assert.Equal(33, Points);
		Assert.Equal(12, Tools.GetThirdMoney());
	}

	[Fact]
	public void BuyItemsWithPointsOrByPay()
	{
		OpenShop();
		Run("ShopLayer TabelButtonClick 1");
		// With no points, buyItem 5 switches to the recharge panel instead of buying anything.
		Run("ShopLayer buyItem 5");
		Assert.True(Active("ChongzhiPanel"));
		Assert.False(Active("DaojuPanel"));
		AssertItems(0, 0, 0);

		// Worked case: 3 points cover items 5 and 3, leaving 0 points and one each of items 0 and
		// 1; buyItem 4 then buys nothing.
		Tools.SetPointCount(3);
		Run("ShopLayer buyItem 5");
		Run("ShopLayer buyItem 3");
		Assert.Equal(0, Points);
		AssertItems(1, 1, 0);
		Assert.Contains("PayEvent 11", MUtils.Calls);
		Assert.Contains("PayEvent 9", MUtils.Calls);
		Run("ShopLayer buyItem 4");
		AssertItems(1, 1, 0);

		Run("ShopLayer buyItem 0");
		Assert.Contains("pay ShopLayer payCallBack 6", MUtils.Calls);
		AssertTip(false);
		AssertItems(1, 1, 0);
		Pay("Success", "buyItem 0");
		AssertTip(true);
		AssertItems(1, 2, 0);
		Assert.Contains("PayEvent 6", MUtils.Calls);

		// "Success3" on item 1 adds 2 of item 2 the first time and 1 the second, and adds 1 to the
		// third-pay total each time.
		Pay("Success3", "buyItem 1");
		AssertItems(1, 2, 2);
		Assert.Equal(1, Tools.GetThirdMoney());
		Assert.Equal(1, Tools.GetFirstPay(7));
		Assert.False(Obj("FirstPayTip7").activeSelf);
		Pay("Success3", "buyItem 1");
		AssertItems(1, 2, 3);
		Assert.Equal(2, Tools.GetThirdMoney());
	}

	[Fact]
	public void GiftPacksUnlockLevelsAddLevelUpsPointsAndItems()
	{
		OpenShop();
		Run("ShopLayer TabelButtonClick 2");
		Run("ShopLayer buyLibao 0");
		Assert.Contains("pay ShopLayer payCallBack 9", MUtils.Calls);
		AssertTip(false);
		Assert.False(Tools.GetUnLockGame());

		// The first pack unlocks the game and the Beanstalk level, and from then on it is shown as
		// bought.
		Pay("Success", "buyLibao 0");
		AssertTip(true);
		Assert.True(Tools.GetUnLockGame());
		Assert.True(PrefsWriter.GetValueCSPM("LevelUnlocked" + GConst.levelInfo[GConst.Level.Level_Beanstalk].sceneName, false));
		Assert.True(Active("Libao0Bought"));
		Assert.False(Active("Libao0Price") || Obj("Libao0Button").GetComponent<Button>().enabled);
		Assert.Contains("PayEvent 12", MUtils.Calls);
		Pay("Success", "buyLibao 1");
		Assert.Equal(1, Tools.GetLevelUpCount());
		Pay("Success", "buyLibao 2");
		Assert.Equal(2, Points);
		AssertItems(1, 1, 1);
		Assert.Equal(0, Tools.GetThirdMoney());

		// Third-pay packs log payByThird. Worked totals: level ups go from 1 to 3 and then 4,
		// items from 1 to 7 and then 10, and the four purchases raise the third-pay total from 0
		// to 24.
		Pay("Success", "buyLibaoThird 1");
		Assert.Contains("payByThird ShopLayer payCallBack 10", MUtils.Calls);
		Assert.Equal(3, Tools.GetLevelUpCount());
		Assert.False(Active("FirstPayTip10"));
		Pay("Success", "buyLibaoThird 1");
		Assert.Equal(4, Tools.GetLevelUpCount());
		Pay("Success", "buyLibaoThird 2");
		AssertItems(7, 7, 7);
		Pay("Success", "buyLibaoThird 2");
		AssertItems(10, 10, 10);
		Assert.Equal(24, Tools.GetThirdMoney());

		// ThirdBuyLiBao 3 adds 40 points and 15 to the total; ThirdBuyItem 2 adds 2 of item 0 and
		// 2 to the total; a null answer fails and changes nothing.
		Pay("Success", "ThirdBuyLiBao 3");
		Assert.Contains("payByThird ShopLayer payCallBack 3", MUtils.Calls);
		Assert.Equal(42, Points);
		Assert.Equal(39, Tools.GetThirdMoney());
		Pay("Success", "ThirdBuyItem 2");
		Assert.Contains("payByThird ShopLayer payCallBack 8", MUtils.Calls);
		AssertItems(12, 10, 10);
		Assert.Equal(41, Tools.GetThirdMoney());
		Pay(null, "ThirdBuyItem 2");
		AssertTip(false);
		AssertItems(12, 10, 10);
	}

	[Fact]
	public void ThirdPayRewardsOpenAtTheirTotalsAndAreGotOnce()
	{
		// At a third-pay total of 12, the first two rewards are open. GetGift 1 gives 12 points
		// and one of each item; GetGift 7 gives 10 points and marks reward 0 as got.
		Tools.SetThirdMoney(12);
		OpenShop();
		Run("ShopLayer ShowGiftGet");
		Assert.Equal("12" + Language.Instance.GetText("YUAN"), Obj("ThirdPayPrice").GetComponent<Text>().text);
		Assert.True(Active("GiftGet0") && Active("GiftGet1"));
		Assert.False(Active("GiftGet2") || Active("GiftGot0") || Active("GiftGot1") || Active("GiftGot2"));

		Obj("ShopLayer").SendMessage("GetGift", 1);
		Assert.Equal(12, Points);
		AssertItems(1, 1, 1);
		Assert.True(Active("GiftGot1"));
		Assert.False(Active("GiftGet1"));
		Obj("ShopLayer").SendMessage("GetGift", 7);
		Assert.Equal(22, Points);
		AssertItems(1, 1, 1);
		Assert.True(Active("GiftGot0"));
		Assert.Equal(1, Tools.GetButtonGetState(0));
		Run("ShopLayer CloseGiftGet");
		Assert.False(Active("GiftLayer"));

		// Raising the total to 30 opens reward 2, which adds 30 points and three of each item,
		// while rewards 0 and 1 stay marked as got.
		Tools.SetThirdMoney(30);
		Run("ShopLayer ShowGiftGet");
		Assert.True(Active("GiftGot0") && Active("GiftGot1") && Active("GiftGet2"));
		Obj("ShopLayer").SendMessage("GetGift", 2);
		Assert.Equal(52, Points);
		AssertItems(4, 4, 4);
	}

	[Fact]
	public void TypedPaymentAnswersAreRefused()
	{
		OpenShop();
		Run("ShopLayer buyPoint 2");
		// Sending the pay callback, point success or transaction status directly as commands must
		// credit nothing, and the callback replies with a refusal text.
		Assert.StartsWith("payCallBack is refused", Run("ShopLayer payCallBack Success"));
		Run("ShopLayer purchasePointSuccess 3");
		Run("MainMenuView ShowTransactionStatusAndroid 1000");
		Assert.Equal(0, Points);
	}

	[Fact]
	public void SongBingGiftIsBoughtOnce()
	{
		OpenShop();
		Run("ShopLayer TabelButtonClick 1");
		Run("ShopLayer purchaseSBGift");
		Assert.Contains("pay ShopLayer payCallBack 12", MUtils.Calls);
		AssertTip(false);
		Assert.True(Active("SBGiftButton"));
		Assert.Equal(0, Tools.GetSongBing());

		// A paid song bing gift gives 10, marks the gift as bought and hides its button.
		Pay("Success", "purchaseSBGift");
		AssertTip(true);
		Assert.Equal(10, Tools.GetSongBing());
		Assert.Equal(1, Tools.GetGiftBuyState());
		Assert.False(Active("SBGiftButton"));
	}

	[Fact]
	public void BYGiftIsHiddenOffLianTongAndGivesItsReward()
	{
		OpenShop();
		// Both BY entry points start hidden, yet the details view can still be opened and switched
		// to its get button.
		Assert.False(Obj("BuyBY").activeSelf || Obj("GetBYParent").activeSelf);
		Run("ShopLayer ShowBYXiangqing");
		Assert.True(Active("BYDetails") && Active("BYPurchaseButton"));
		Assert.False(Active("BYGetButton") || Active("ChongzhiPanel"));
		Run("ShopLayer ShowGetUI");
		Assert.True(Active("BYGetButton"));
		Assert.False(Active("BYPurchaseButton"));

		Run("ShopLayer purchaseBYGift");
		Assert.Contains("pay ShopLayer payCallBack 13", MUtils.Calls);
		AssertTip(false);
		Assert.Equal(0, Points);
		// Paying gives 60 points and three of each item, sets the BY state to 1 and returns from
		// the details to the recharge panel; GetBYPoint then gives the same amount again.
		Pay("Success", "purchaseBYGift");
		Assert.Equal(60, Points);
		AssertItems(3, 3, 3);
		Assert.Equal(1, Tools.GetBYGetState());
		Assert.True(Active("ChongzhiPanel"));
		Assert.False(Active("BYDetails") || Obj("BuyBY").activeSelf || Obj("GetBYParent").activeSelf);

		Run("ShopLayer ShowGetUI");
		Obj("ShopLayer").SendMessage("GetBYPoint");
		Assert.Equal(120, Points);
		AssertItems(6, 6, 6);
		Assert.False(Active("BYDetails"));
	}

	[Fact]
	public void ShowingTheShopSetsItsTipsAndQuitHidesItWithItsSound()
	{
		// Counters set before opening shape the shop: first pay for index 3 hides only
		// FirstPayTip3 among tips 0 to 11, a bought gift hides SBGiftButton, and the SIM type is
		// copied to PurchaseAndroid.
		Tools.SetFirstPay(3, 1);
		Tools.SetGiftBuyState(1);
		MUtils.SimCardType = 2;
		OpenShop();
		Assert.Equal(2, PurchaseAndroid.m_simType);
		Assert.False(Obj("FirstPayTip3").activeSelf);
		Assert.True(Enumerable.Range(0, 12).Where(i => i != 3).All(i => Obj("FirstPayTip" + i).activeSelf));
		Assert.False(Obj("SBGiftButton").activeSelf);

		Run("ShopLayer ShowXq");
		Assert.True(Active("ShopDetails"));
		Run("ShopLayer ClosetX1");
		Assert.False(Active("ShopDetails"));
		// quitShop hides the layer while its AudioSource plays.
		Run("ShopLayer quitShop");
		Assert.False(Obj("ShopLayer").activeSelf);
		Assert.True(Obj("ShopLayer").GetComponent<AudioSource>().isPlaying);
	}
}
