/*
 * Drives the main menu screens (main, prestige select, level select, point shop, loading) by
 * switching GameObject groups on and off. Start subscribes the handlers, then picks the first
 * screen from one-shot static flags, a first-run pref, or the plain main menu, in that order.
 * Level select maps scroll item index i to level i + 2 and reads a per-scene unlock pref. Playing
 * a level stores it in ToolsFun before the gameplay scene loads. Bought points are added to a
 * saved total, saved through ToolsFun, and shown in the status message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenuView
{
	public enum OuyaRequestType
	{
		NONE,
		BUY_POINTS
	}

	public static MainMenuView Instance;

	public GameObject groupMainMenu;

	public GameObject groupPrestigeModeSelect;

	public Button[] buttonsPrestigeMode;

	public GameObject groupLevelSelect;

	public ScrollList levelSelectScrollList;

	public CustomText levelSelectName;

	public GameObject levelSelectLocked;

	public Button buttonForceUnlock;

	public Button buttonPlayLevelSelect;

	public Button buttonBackLevelSelect;

	public Button buttonBuyPoints;

	public Button buttonBackLevelSelectGC;

	public GameObject groupLevelSelectWL;

	public Button buttonBackLevelSelectWL;

	public GameObject groupBuyPointsMenu;

	public CustomText buyPointsMenuCurrentPoints;

	public Button buttonBuyPoints5;

	public Button buttonBuyPoints15;

	public Button buttonBuyPoints25;

	public Button buttonBuyPoints50;

	public Button buttonBuyPoints100;

	public Button buttonBuyPoints100add1;

	public Button buttonBuyPoints100add2;

	public Button buttonBuyPoints100add3;

	public Button buttonBackBuyPoints;

	public GameObject m_unLockGameObjs;

	public GameObject loadingScreen;

	public CustomText loadingLevelName;

	public GameObject m_loginObj;

	public GameObject m_zhuxiaoGameObj;

	public CustomText purchaseStatusMessage;

	public Button buttonPurchaseFinish;

	public Button buttonGCFindMatch;

	public GameObject checkmarkAcceptMultiplayerMatches;

	public GameObject checkmarkLoadingAnimation;

	public float checkmarkHideDelay = 1f;

	public MusicManager musicManager;

	public TencentLogin tencentLogin;

	public PopUpWindow popUpWindow;

	public PopUpMessage popUpMessage;

	public PopUpWindow popupWithDescriptionAndConfirmButtons;

	public PopUpScreenshotsLevels popupBuyAllLevelsPrefab;

	public PopUpScreenshotsLevels popupBuyAllLevelsAmazonPrefab;

	public PopUpScreenshotsLevels popupBuyAllLevelsOuyaPrefab;

	public LANBroadcastService lanBroadcastService;

	public AudioClip soundPop;

	/// <summary>
	/// Set when the Google Play store reports billing support; this build has no Google Play billing.
	/// </summary>
	public bool google_billing_supported;

	private PopUpScreenshotsLevels popupBuyAllLevels;

	private string textUnlockAllLevelsPrice;

	private OuyaSDK.Product moreLevelsOuyaProduct;

	private List<OuyaSDK.Product> ouyaProductsToBuy;

	private OuyaRequestType ouyaRequestType;

	private List<string> consumingProducts = new List<string>();

	private int selectedLevel;

	private bool findMatchPressed;

	private bool isProgrammaticRequest;

	private bool showingMatchMakingLoadingAnimation;

	private bool inPurchase;

	private bool m_shopBackToMainMenu;

	private void Awake()
	{
		// The starter unlocks are saved here, before Start builds any menu that reads unlock
		// state.
		MainMenuView.Instance = this;
		ToolsFun.GetInstance().SaveStartersUnLock();
	}

	private void Start()
	{
		this.textUnlockAllLevelsPrice = Language.Instance.GetText("UNLOCK");
		this.levelSelectScrollList.selectedItemChanged += new EventHandler(this.OnLevelScrollistSelectedItemChanged);
		this.buttonForceUnlock.clicked += new EventHandler(this.OnButtonForceUnlockPressed);
		this.buttonPlayLevelSelect.clicked += new EventHandler(this.OnButtonPlayLevelSelectClicked);
		this.buttonBuyPoints.clicked += new EventHandler(this.OnButtonBuyPointsPressed);
		this.buttonBackLevelSelect.clicked += new EventHandler(this.OnButtonBackLevelSelectClicked);
		this.buttonBackLevelSelectGC.clicked += new EventHandler(this.OnButtonBackLevelSelectClicked);
		this.buttonBackLevelSelectWL.clicked += new EventHandler(this.OnButtonBackLevelSelectClicked);
		this.buttonBackBuyPoints.clicked += new EventHandler(this.OnButtonBackBuyPointsClicked);
		this.buttonPurchaseFinish.clicked += new EventHandler(this.OnButtonPurchaseFinishClicked);
		this.buttonGCFindMatch.clicked += new EventHandler(this.OnButtonGCFindMatchClicked);
		// All eight point tiers share one handler, so the sender is the only thing that tells the
		// tiers apart.
		Button[] tiers = { this.buttonBuyPoints5, this.buttonBuyPoints15, this.buttonBuyPoints25, this.buttonBuyPoints50, this.buttonBuyPoints100, this.buttonBuyPoints100add1, this.buttonBuyPoints100add2, this.buttonBuyPoints100add3 };
		foreach (Button tier in tiers)
		{
			tier.clicked += new EventHandler(this.OnBuyPointsPressed);
		}
		foreach (Button mode in this.buttonsPrestigeMode)
		{
			mode.clicked += new EventHandler(this.OnButtonPrestigeModeClicked);
		}
		// Each skip flag is cleared as soon as it is used, so a later return starts the menu
		// normally; the level-select flag is checked first and wins if both are set.
		if (GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu)
		{
			GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu = false;
			this.musicManager.StartMusic();
			this.ShowLevelSelectMenu(true);
		}
		else if (GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu)
		{
			GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu = false;
			this.StartInMainMenu();
			this.groupPrestigeModeSelect.SetActive(true);
			for (int i = 0; i < this.buttonsPrestigeMode.Length; i++)
			{
				// Shows buttons up to the saved prestige rank: a saved value of 1 shows buttons 0
				// and 1, and the default of 0 shows only the first.
				this.buttonsPrestigeMode[i].gameObject.SetActive(i <= PrefsWriter.GetValueCS("PrestigeMode", 0));
			}
		}
		else if (PrefsWriter.GetValueCS("noob at device", true))
		{
			// On the first run (the pref defaults to true), the login's first panel is shown in
			// place of the main menu, and music is not started here.
			this.tencentLogin.m_firstObj.SetActive(true);
		}
		else
		{
			this.StartInMainMenu();
		}
	}

	public void StartInMainMenu()
	{
		this.SetQQLoginState(false);
		this.ShowMainMenu(true);
		this.m_zhuxiaoGameObj.SetActive(true);
		this.musicManager.StartMusic();
	}

	public void ShowMainMenu(bool value)
	{
		this.groupMainMenu.SetActive(value);
	}

	public void ShowLevelSelectMenu(bool value)
	{
		this.groupLevelSelect.SetActive(value);
		if (value)
		{
			this.ShowMainMenu(false);
			// Refreshes the level panel from the current selection each time the menu opens,
			// passing SelectedItem as sender because the handler casts sender to the item.
			this.OnLevelScrollistSelectedItemChanged(this.levelSelectScrollList.SelectedItem, EventArgs.Empty);
		}
	}

	public void ShowLevelSelectMenuWL(bool value, bool tween)
	{
		if (tween)
		{
			this.TweenKnights();
		}
		this.groupLevelSelectWL.SetActive(value);
	}

	public void ShowLoadingScreen(int level)
	{
		this.ShowMainMenu(false);
		this.groupLevelSelect.SetActive(false);
		this.m_unLockGameObjs.SetActive(false);
		// The level must be a defined GConst.Level with an entry in levelInfo, or the dictionary
		// lookup throws.
		this.loadingLevelName.SetText(Language.Instance.GetText(GConst.levelInfo[(GConst.Level)level].levelNameKey));
		this.loadingScreen.SetActive(true);
	}

	/// <summary>
	/// True shows the sign-in panel (after signing out), false hides it.
	/// </summary>
	public void SetQQLoginState(bool showLogin)
	{
		this.m_loginObj.SetActive(showLogin);
	}

	public void ShowTransactionStatusAndroid(int points)
	{
		// The purchase adds to the saved total: 20 saved plus 15 bought stores 35, and the total
		// is saved before the message shows both numbers.
		int total = PrefsWriter.GetValueCS("L.U.P.", 0) + points;
		PrefsWriter.SetValueCS("L.U.P.", total);
		ToolsFun.GetInstance().SavePlayerData();
		this.ActivateStatusMessage(true);
		// The localized format receives the bought points as {0} and the new total as {1}.
		this.purchaseStatusMessage.SetText(String.Format(Language.Instance.GetText("YOU_PURCHASED_POINTS"), points, total));
		this.buyPointsMenuCurrentPoints.SetText(Language.Instance.GetText("POINTS") + "\n" + total);
	}

	/// <summary>
	/// The first item is level 2, which is always open; the others are open once unlocked.
	/// </summary>
	private void OnLevelScrollistSelectedItemChanged(object sender, EventArgs args)
	{
		ScrollListItem item = (ScrollListItem)sender;
		// Scroll index 0 is level 2 (Tutorial) and index 1 is level 3 (Forest); any index past 10
		// maps beyond Level_Beanstalk and the lookup throws.
		GConst.LevelInfo info = GConst.levelInfo[(GConst.Level)(item.Index + 2)];
		// The first item is open regardless of prefs; every other level needs its per-scene flag,
		// such as "LevelUnlockedForest" for Forest.
		bool unlocked = item.Index == 0 || PrefsWriter.GetValueCSPM("LevelUnlocked" + info.sceneName, false);
		this.levelSelectName.SetText(Language.Instance.GetText(info.levelNameKey));
		this.levelSelectLocked.SetActive(!unlocked);
		// The unlock button and the play button are never shown together, and the unlock button's
		// label carries the level's cost, for example 10 for Forest.
		this.buttonForceUnlock.gameObject.SetActive(!unlocked);
		this.buttonForceUnlock.buttonText.SetText(Language.Instance.GetText("UNLOCK") + "\n" + info.levelUnlockCost);
		this.buttonPlayLevelSelect.gameObject.SetActive(unlocked);
	}

	private void EnableDisableSliderElements(ScrollList list, bool enable)
	{
		list.enabled = enable;
	}

	private void OnButtonPlayLevelSelectClicked(object sender, EventArgs args)
	{
		// Uses the same index-plus-two mapping as the selection handler, and stores the level in
		// ToolsFun before the gameplay scene loads, since GamePlayController reads its level index
		// from ToolsFun in Awake.
		int level = this.levelSelectScrollList.SelectedItem.Index + 2;
		this.ShowLoadingScreen(level);
		PurchaseAndroid.getInstance().SetLevelState(0, "level" + level);
		ToolsFun.GetInstance().SetCurLevel(level);
		ApplicationTools.LoadLevelGamePlay();
	}

	private void OnButtonBackLevelSelectClicked(object sender, EventArgs args)
	{
		this.ShowLevelSelectMenu(false);
		this.ShowLevelSelectMenuWL(false, false);
		this.ShowMainMenu(true);
	}

	/// <summary>
	/// The buttons are the prestige ranks in order, so a button's index is the player mode it saves.
	/// </summary>
	private void OnButtonPrestigeModeClicked(object sender, EventArgs args)
	{
		// IndexOf compares by reference, so the position of the pressed button in the array is the
		// mode that gets saved; a sender outside the array saves -1.
		PrefsWriter.SetValueCS("PlayerMode", Array.IndexOf(this.buttonsPrestigeMode, sender));
		ToolsFun.GetInstance().SaveStartersUnLock();
		this.groupPrestigeModeSelect.SetActive(false);
		this.ShowLevelSelectMenu(true);
	}

	private void OnButtonBackBuyPointsClicked(object sender, EventArgs args)
	{
		this.groupBuyPointsMenu.SetActive(false);
		// The flag is one-shot: it is cleared after use, so the next back press returns to level
		// select.
		if (this.m_shopBackToMainMenu)
		{
			this.m_shopBackToMainMenu = false;
			this.ShowMainMenu(true);
		}
		else
		{
			this.ShowLevelSelectMenu(true);
		}
	}

	private void OnButtonPurchaseFinishClicked(object sender, EventArgs args)
	{
		// Stops the purchase wait by name, which only affects a coroutine that was started by
		// name.
		this.StopCoroutine("PurchaseWaitingTimer");
		this.ActivateStatusMessage(false);
		// Falls back to level select only when neither the shop nor the main menu is visible, so
		// that a menu is shown again after the status message closes.
		if (!this.groupBuyPointsMenu.activeSelf && !this.groupMainMenu.activeSelf)
		{
			this.ShowLevelSelectMenu(true);
		}
	}

	private void OnPopUpHideClicked(object sender, EventArgs args)
	{
		this.popUpWindow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Google Play billing is not supported in this build, so there is no catalogue to query.
	/// </summary>
	private void InitMarketWithProducts()
	{
	}

	private void MultiplayerDisconnect()
	{
		// Clears the find-match press and hides both checkmark objects, so the next find-match
		// starts from the idle state.
		this.findMatchPressed = false;
		this.checkmarkLoadingAnimation.SetActive(false);
		this.checkmarkAcceptMultiplayerMatches.SetActive(false);
	}

	private void TweenKnights()
	{
		// this build's menu has no knights to tween
	}
}
