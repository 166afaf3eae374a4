/*
 * Drives the main menu scene through the shared EngineTest helpers. Each test loads "MainMenu",
 * triggers object methods with Run strings or SendMessage, and then checks which objects are
 * active, their texts, the stored prefs, and the calls logged by MUtils and the store connectors.
 * Points, flags on GConst, PurchaseAndroid and GeneralPurposeVariables, and the pay answer are set
 * before or between steps. Each step sees the menu state that earlier steps in the same test left,
 * so order inside a test matters. LoadMenu is the usual entry point, and the test that needs the
 * first-run notice calls Load directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.csharp.message;
using UnityEngine;
using Xunit;

public class MainMenuTests : EngineTest
{
	/// <summary>
	/// Sets "noob at device" to false and stores the starting points under "L.U.P." before the
	/// scene loads, so the scene reads both on load; with levelSelect true it opens the level
	/// select menu straight away, which the unlock and buy-points tests start from.
	/// </summary>
	private static void LoadMenu(int points = 0, bool levelSelect = false)
	{
		PrefsWriter.SetValueCS("noob at device", false);
		PrefsWriter.SetValueCS("L.U.P.", points);
		Load("MainMenu");
		if (levelSelect)
		{
			Run("MainMenuView ShowLevelSelectMenu true");
		}
	}

	[Fact]
	public void SignInAsksTheNativeHelper()
	{
		LoadMenu();
		// Each login button is expected to log exactly one native call, in the same order as the
		// buttons are pressed.
		Run("TencentLogin QQLogin");
		Run("TencentLogin WXLogin");
		Run("TencentLogin YouKeLogin");
		Assert.Equal(new[] { "qqLogin", "weixinLogin", "youkeLogin" }, MUtils.Calls);
	}

	[Fact]
	public void SignOutAsksFirstThenShowsTheLoginPanel()
	{
		LoadMenu();
		// QuitQQ only opens the confirmation; Cancel must bring back the main menu and log no
		// logout call.
		Run("TencentLogin QuitQQ");
		Assert.True(Active("QuitConfirm"));
		Assert.False(Active("MainMenu"));
		Run("TencentLogin Cancel");
		Assert.False(Active("QuitConfirm"));
		Assert.True(Active("MainMenu"));

		// With a login recorded, OK logs out once, clears gLoginSuccess, stops the menu music and
		// returns to the login panel with the logout button hidden.
		PurchaseAndroid.gLoginSuccess = true;
		Run("TencentLogin QuitQQ");
		Run("TencentLogin OK");
		Assert.False(Active("QuitConfirm"));
		Assert.True(Active("QQLoginPanel"));
		Assert.False(Active("MainMenu"));
		Assert.False(Active("ButtonLogout"));
		Assert.False(Obj("MusicManager").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("logout", MUtils.Calls.Single());
		Assert.False(PurchaseAndroid.gLoginSuccess);
	}

	[Fact]
	public void OpeningScreens()
	{
		// A plain Load skips the "noob at device" pref that LoadMenu sets, and the FirstNotice
		// screen is shown before the menu; FirstOk dismisses it and starts the music.
		Load("MainMenu");
		Assert.True(Active("FirstNotice"));
		Assert.False(Active("MainMenu"));
		Run("TencentLogin FirstOk");
		Assert.False(Active("FirstNotice"));
		Assert.True(Active("MainMenu"));
		Assert.True(Obj("MusicManager").GetComponent<AudioSource>().isPlaying);

		// The skip flags are one-shot: each reload jumps to the named screen, and the flag reads
		// false afterwards.
		GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu = true;
		Load("MainMenu");
		Assert.True(Active("LevelSelect"));
		Assert.False(Active("FirstNotice") || Active("MainMenu"));
		Assert.False(GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu);

		GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu = true;
		Load("MainMenu");
		Assert.True(Active("PrestigeModeSelect"));
		Assert.False(GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu);
	}

	[Fact]
	public void DailySignInSavesTheSongBingBuffAndTheDay()
	{
		LoadMenu();
		// On a fresh load the sign-in layer is shown; AddPoint stores the buff count and today's
		// day and month, so a reload on the same day no longer shows it.
		Assert.True(Active("SignLayer"));
		Run("SignLayer AddPoint");
		Assert.False(Active("SignLayer"));
		Assert.Equal(1, PlayerPrefs.GetInt("SongBingBuff", 0));
		Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("SignDay", 0));
		Assert.Equal(DateTime.Now.Month, PlayerPrefs.GetInt("SignMonth", 0));
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("songBingBuff", string.Empty));
		LoadMenu();
		Assert.False(Active("SignLayer"));
	}

	[Fact]
	public void EnoughPointsUnlockALevel()
	{
		// Worked case: with 12 points the forest level costs 10, the last format argument, so
		// confirming leaves 12 - 10 = 2 points and stores LevelUnlockedForest.
		LoadMenu(12, true);
		Run("LevelScrollList SelectItem 1");
		Assert.True(Active("ButtonForceUnlock"));
		Assert.False(Active("ButtonPlayLevelSelect"));
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("PopUpConfirm"));
		Assert.False(Active("LevelScrollList"));
		Assert.Equal(T("UNLOCK_AWESOME_LEVEL"), Text("PopUpConfirmTitle"));
		Assert.Equal(String.Format(T("YOU_ARE_ABOUT_TO_UNLOCK"), 12, T("SCENE") + " " + T("LEVEL_FOREST"), 10), Text("PopUpConfirmMessage"));

		Run("PopUpConfirmPositive OnMouseUpAsButton");
		Assert.Equal(2, Points);
		Assert.True(PrefsWriter.GetValueCSPM("LevelUnlockedForest", false));
		Assert.False(Active("PopUpConfirm"));
		Assert.True(Active("LevelScrollList"));
		Assert.True(Active("ButtonPlayLevelSelect"));
		// The trailing spaces are part of the logged call string and must match exactly.
		Assert.Contains("sendUmengEvent 14   ", MUtils.Calls);
	}

	[Fact]
	public void TooFewPointsOfferToBuySome()
	{
		// With 5 points the castle level is out of reach, so the popup offers points instead.
		// Negative only closes it; Positive opens the buy-points menu and the total stays at 5.
		LoadMenu(5, true);
		Run("LevelScrollList SelectItem 2");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.Equal(T("BUY_SOME_POINTS"), Text("PopUpConfirmTitle"));
		Assert.Equal(String.Format(T("YOU_HAVE_INSUFICIENT_POINTS_TO_UNLOCK"), T("SCENE") + " " + T("LEVEL_CASTLE"), 10), Text("PopUpConfirmMessage"));
		Run("PopUpConfirmNegative OnMouseUpAsButton");
		Assert.False(Active("PopUpConfirm"));
		Assert.True(Active("LevelScrollList"));

		Run("ButtonForceUnlock OnMouseUpAsButton");
		Run("PopUpConfirmPositive OnMouseUpAsButton");
		Assert.False(Active("PopUpConfirm"));
		Assert.True(Active("BuyPointsMenu"));
		Assert.False(Active("LevelSelect"));
		Assert.Equal(5, Points);
	}

	[Fact]
	public void VipStateSendsLaterLevelsToTheUnlockGameScreen()
	{
		// TanChuangState 1 sends level 2 to the UnLockGame screen while level 1 still gets the
		// normal popup; back at 0, level 2 uses the popup too.
		MUtils.TanChuangState = 1;
		LoadMenu(100, true);
		Run("LevelScrollList SelectItem 2");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("UnLockGame"));
		Assert.False(Active("LevelSelect") || Active("PopUpConfirm"));

		Run("MainMenuView BackFromUnLockGame");
		Run("LevelScrollList SelectItem 1");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("PopUpConfirm"));
		Run("PopUpConfirmNegative OnMouseUpAsButton");

		MUtils.TanChuangState = 0;
		Run("LevelScrollList SelectItem 2");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("PopUpConfirm"));
		Assert.False(Active("UnLockGame"));
	}

	[Fact]
	public void BuyPointsMenuPaysForATier()
	{
		// No PayAnswer is set yet, so the tap logs a pay call for tier index 1 but credits nothing
		// and shows no status.
		LoadMenu(7, true);
		Run("ButtonBuyPoints OnMouseUpAsButton");
		Assert.True(Active("BuyPointsMenu"));
		Assert.False(Active("LevelSelect"));
		Assert.EndsWith("\n7", Text("BuyPointsCurrent"));
		Assert.Equal(T("BUY") + " 5" + T("POINTS") + "\n2" + T("YUAN"), Text("Button_15PointsText"));

		Run("Button_15Points OnMouseUpAsButton");
		// The short wait lets the pay answer arrive before points are checked.
		Run("wait 0.1");
		Assert.Equal("pay MainMenuView payCallBack 1", MUtils.Calls.Single());
		Assert.Equal(7, Points);
		Assert.False(Active("StatusMessage"));

		// Worked case: with "Success", the 50-point button adds 15, so 7 + 15 = 22, and both the
		// status message and the current-points label show 22.
		MUtils.PayAnswer = "Success";
		Run("Button_50Points OnMouseUpAsButton");
		Run("wait 0.1");
		Assert.Equal(22, Points);
		Assert.True(Active("PurchaseStatusMessage"));
		Assert.Equal(String.Format(T("YOU_PURCHASED_POINTS"), 15, 22), Text("PurchaseStatusMessage"));
		Assert.EndsWith("\n22", Text("BuyPointsCurrent"));
		Run("ButtonPurchaseFinish OnMouseUpAsButton");
		Assert.False(Active("StatusMessage"));
		Run("ButtonBackBuyPoints OnMouseUpAsButton");
		Assert.True(Active("LevelSelect"));

		// The buy-points menu returns to whichever screen opened it: level select first, then the
		// main menu.
		Run("ButtonBackLevelSelect OnMouseUpAsButton");
		Run("MainMenuView OnButtonBuyPointsPressed");
		Assert.True(Active("BuyPointsMenu"));
		Assert.False(Active("MainMenu"));
		Run("ButtonBackBuyPoints OnMouseUpAsButton");
		Assert.True(Active("MainMenu"));
	}

	[Fact]
	public void UnlockGameScreenSwapsAndPlaysTheFirstLevel()
	{
		LoadMenu(0, true);
		Run("MainMenuView ShowUnLockGame");
		Assert.True(Active("UnLockGame"));
		Assert.False(Active("LevelSelect"));
		Run("MainMenuView BackFromUnLockGame");
		Assert.False(Active("UnLockGame"));
		Assert.True(Active("LevelSelect"));

		// ToThreeLevel selects level index 2, logs the level state call and shows the loading
		// screen; the scene only switches to GamePlayController after one engine step.
		Obj("MainMenuView").SendMessage("ToThreeLevel");
		Assert.True(Active("LoadingScreen"));
		Assert.Equal("setLevelState 0 level2", MUtils.Calls.Single());
		Assert.Equal(2, ToolsFun.GetInstance().GetCurLevelIndex());
		EngineLoop.Step();
		Assert.Null(UnityEngine.Object.FindObjectOfType<MainMenuView>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GamePlayController>());
	}

	[Fact]
	public void DemoBuildSellsAllLevelsThroughGooglePlay()
	{
		// With the Chinese-only flag off and demo mode on, a locked level opens the Google Play
		// all-levels popup, which disables the back button until the popup is dismissed.
		GConst.ChineseOnlyBuild = false;
		PrefsWriter.SetValue("DEMO_MODE_LVLS", true);
		LoadMenu(0, true);
		Run("LevelScrollList SelectItem 4");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("PopUpBuyAllLevels(Clone)"));
		Assert.False(Obj("ButtonBackLevelSelect").GetComponent<Button>().enabled);
		Assert.Equal(T("UNLOCK"), Text("BuyLevelsText"));
		Run("ButtonDismissPopup OnMouseUpAsButton");
		Assert.False(Active("PopUpBuyAllLevels(Clone)"));
		Assert.True(Obj("ButtonBackLevelSelect").GetComponent<Button>().enabled);
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Run("ButtonGetFullVersion OnMouseUpAsButton");
		Assert.False(Active("PopUpBuyAllLevels(Clone)"));

		Run("ButtonForceUnlock OnMouseUpAsButton");
		Run("ButtonUnlockAllLevels OnMouseUpAsButton");
		// Billing is not marked as supported here, so the purchase request is still sent but the
		// status reads "not allowed".
		Assert.StartsWith("purchaseProduct ", GoogleIAB.requests.Single());
		Assert.False(Active("LevelSelect"));
		Assert.Equal(T("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"), Text("PurchaseStatusMessage"));

		MainMenuView view = MainMenuView.Instance;
		view.google_billing_supported = true;
		// Once billing is supported, waiting hides the finish button; after 31 seconds the message
		// changes to the taking-too-long text and the button returns.
		view.ShowWaitingForTransaction(true);
		Assert.False(Active("ButtonPurchaseFinish"));
		Assert.Equal(T("WAIT_FOR_TRANSACTION_TO_FINISH"), Text("PurchaseStatusMessage"));
		Run("wait 31");
		Assert.Equal(T("PURCHASE_TAKING_TO_LONG"), Text("PurchaseStatusMessage"));
		Assert.True(Active("ButtonPurchaseFinish"));
		view.OnPurchaseFailedAndroid("error");
		Assert.Equal("Purchase failed", Text("PurchaseStatusMessage"));
		view.OnPurchaseCancelledAndroid("id", "payload");
		Assert.Equal("PURCHASE_CANCELED", Text("PurchaseStatusMessage"));

		// The all-levels product id is read back from the first purchase request, so the test
		// follows whatever id the view sends.
		string allLevels = GoogleIAB.requests[0].Substring("purchaseProduct ".Length);
		// The all-levels success unlocks the levels, and a "points" purchase is consumed at once;
		// after that, a locked level gets the normal points popup.
		Obj("MainMenuView").SendMessage("OnPurchaseSuccessfullAndroid", new GooglePurchase { productId = allLevels });
		Obj("MainMenuView").SendMessage("OnPurchaseSuccessfullAndroid", new GooglePurchase { productId = "points" });
		Assert.Equal("YOU_PURCHASED_MORE_LEVELS", Text("PurchaseStatusMessage"));
		Assert.Equal("consumeProduct points", GoogleIAB.requests.Last());
		Run("ButtonPurchaseFinish OnMouseUpAsButton");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("PopUpConfirm"));
		Assert.False(Active("PopUpBuyAllLevels(Clone)"));

		// The owned-products handler is private, so it is called by reflection. Owning the
		// all-levels product clears demo mode, and the other owned product, "old", is consumed.
		PlayerPrefs.DeleteKey("DEMO_MODE_LVLS");
		List<GooglePurchase> owned = new List<GooglePurchase> { new GooglePurchase { productId = allLevels }, new GooglePurchase { productId = "old" } };
		typeof(MainMenuView).GetMethod("OnQueryProductsSuccessfull", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { owned, new List<GoogleSkuInfo>() });
		Assert.False(PrefsWriter.GetValue("DEMO_MODE_LVLS", true));
		Assert.Equal("consumeProduct old", GoogleIAB.requests.Last());
	}

	[Fact]
	public void OtherStoreBuildsAnswerNotAllowed()
	{
		// The store flags are switched one after another while the same scene stays loaded: China
		// Mobile sends a billing request, LmMob opens the offer wall, Ouya refuses points but
		// sells all levels, and Amazon checks reachability first.
		GConst.ChineseOnlyBuild = false;
		GConst.ChinaMobile = true;
		PrefsWriter.SetValue("DEMO_MODE_LVLS", true);
		LoadMenu(0, true);
		Run("LevelScrollList SelectItem 4");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.StartsWith("RunBillingView True False ", CmBillingAndroid.requests.Single());
		Assert.True(Active("MainMenu"));

		GConst.ChinaMobile = false;
		GConst.UseChineseLmMob = true;
		Run("MainMenuView ShowLevelSelectMenu true");
		Run("ButtonBuyPoints OnMouseUpAsButton");
		Assert.Equal("ShowOfferWall", LmMobAndroidConnector.requests.Single());

		GConst.UseChineseLmMob = false;
		GConst.OuyaBuild = true;
		Run("ButtonBuyPoints OnMouseUpAsButton");
		Assert.Equal(T("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"), Text("PurchaseStatusMessage"));
		Run("MainMenuView ShowLevelSelectMenu true");
		Run("ButtonForceUnlock OnMouseUpAsButton");
		Assert.True(Active("PopUpBuyAllLevels(Clone)"));
		// The fourth space-separated token of the China Mobile billing request is reused as the
		// all-levels id in the Ouya price list.
		string allLevels = CmBillingAndroid.requests[0].Split(' ')[3];
		List<OuyaSDK.Product> products = new List<OuyaSDK.Product> { new OuyaSDK.Product { identifier = allLevels, priceInCents = 250 } };
		Obj("MainMenuView").SendMessage("PopulateDemoPopUpPricesOuya", products);
		// Worked case: 250 cents is shown as 2.5 USD under the unlock label.
		Assert.Equal(T("UNLOCK") + "\n" + 2.5f + " USD", Text("BuyLevelsText"));
		Run("ButtonUnlockAllLevels OnMouseUpAsButton");
		Assert.Equal("requestPurchase " + allLevels, OuyaSDK.requests.Single());
		Run("ButtonPurchaseFinish OnMouseUpAsButton");

		GConst.OuyaBuild = false;
		GConst.UseAmazonIAP = true;
		// With no network, buying points shows the reachability message; once a LAN connection is
		// restored, BuyPointsMenu opens.
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("ButtonBuyPoints OnMouseUpAsButton");
		Assert.Equal(T("CHECK_NETWORK_REACHABILITY"), Text("PurchaseStatusMessage"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("MainMenuView ShowLevelSelectMenu true");
		Run("ButtonBuyPoints OnMouseUpAsButton");
		Assert.True(Active("BuyPointsMenu"));
	}

	[Fact]
	public void FindMatchWarnsOnceThenAdvisesWifiOnMobileData()
	{
		LoadMenu();
		// The first press shows the warning and sets FIRST_TIME_PRESSING_AUTOMATCH_2 to false.
		// Later presses warn only on carrier data, recommending Wi-Fi, and show nothing on LAN.
		Run("ButtonFindMatch OnMouseUpAsButton");
		Assert.True(Active("PopUpWindow"));
		Assert.Equal(T("WARNING"), Text("PopUpWindowTitle"));
		Assert.False(PrefsWriter.GetValue("FIRST_TIME_PRESSING_AUTOMATCH_2", true));
		Run("PopUpWindowBackground OnMouseUpAsButton");
		Assert.False(Active("PopUpWindow"));

		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Run("ButtonFindMatch OnMouseUpAsButton");
		Assert.True(Active("PopUpWindow"));
		Assert.Equal(T("FOR_BEST_EXPERIENCE_WIFI_IS_RECOMMENDED"), Text("PopUpWindowMessage"));
		Run("PopUpWindow SetActive false");

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("ButtonFindMatch OnMouseUpAsButton");
		Assert.False(Active("PopUpWindow"));
	}
}
