/*
 * Main-menu screens for unlocking levels, buying points and handling store purchases, with the
 * billing path picked by build flags in GConst (China Mobile billing, Ouya, Amazon, Google billing
 * or a Chinese-only build). Buttons and popups lead into purchase requests, and later store
 * callbacks clear the demo-mode prefs, update the points shown, or show a status message. Waits on
 * the Ouya and Google paths are tracked by coroutines started by name, so the failure and cancel
 * callbacks can stop them with StopCoroutine using the same string. Points are kept through
 * PrefsWriter under one key, which the unlock flow reads, charges and writes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AMG.MetroStore;
using UnityEngine;

public partial class MainMenuView : MonoBehaviour, OuyaSDK.IGetProductsListener, OuyaSDK.IPurchaseListener
{
	/// <summary>
	/// Hides the level-select menu and shows the unlock overlay in its place. BackFromUnLockGame
	/// does the reverse.
	/// </summary>
	public void ShowUnLockGame ()
	{
		ShowLevelSelectMenu (false);
		m_unLockGameObjs.SetActive (true);
	}

	public void BackFromUnLockGame ()
	{
		ShowLevelSelectMenu (true);
		m_unLockGameObjs.SetActive (false);
	}

	/// <summary>
	/// Shows the loading screen, then records level 2 with PurchaseAndroid and ToolsFun before
	/// loading the gameplay scene. This sets everything up before the scene starts to load.
	/// </summary>
	public void ToThreeLevel ()
	{
		ShowLoadingScreen (2);
		PurchaseAndroid.getInstance ().SetLevelState (0, "level" + 2);
		ToolsFun.GetInstance ().SetCurLevel(2);
		ApplicationTools.LoadLevelGamePlay ();
	}

	/// <summary>
	/// Coroutine that shows the loading animation for checkmarkHideDelay seconds, then shows the
	/// find-match checkmark set to value. showingMatchMakingLoadingAnimation stays true for the
	/// whole wait.
	/// </summary>
	private IEnumerator ShowCheckmarkDelayed (bool value)
	{
		showingMatchMakingLoadingAnimation = true;

		checkmarkAcceptMultiplayerMatches.SetActive (false);		
		checkmarkLoadingAnimation.SetActive (true);

		yield return new WaitForSeconds (checkmarkHideDelay);
		showingMatchMakingLoadingAnimation = false;

		// The button may have been hidden during the wait. In that case the visuals are left
		// untouched, so a hidden menu does not show a checkmark.
		if (buttonGCFindMatch.gameObject.activeInHierarchy)
		{
			checkmarkLoadingAnimation.SetActive (false);
			checkmarkAcceptMultiplayerMatches.SetActive (value);
		}
	}

	private void OnButtonGCFindMatchClicked (object sender, EventArgs eventArgs)
	{
	
		// The first press ever only shows a warning popup and stores the flag as false, so
		// findMatchPressed is not toggled on that press. Each later press goes to the else branch.
		if (PrefsWriter.GetValue ("FIRST_TIME_PRESSING_AUTOMATCH_2", true))
		{
			PrefsWriter.SetValue ("FIRST_TIME_PRESSING_AUTOMATCH_2", false);

			popUpWindow.SetTitle (Language.Instance.GetText ("WARNING"));
			popUpWindow.SetMessage (Language.Instance.GetText ("THIS_WILL_STOP_SINGLEPLAYER"));
			popUpWindow.SetBackGroundButtonAction (OnPopUpHideClicked);
			popUpWindow.gameObject.SetActive (true);
		}

		else if(!checkmarkLoadingAnimation.activeInHierarchy)
		{
			var netType = Application.internetReachability;

			findMatchPressed = !findMatchPressed;

			// On mobile data a Wi-Fi advice popup is shown, and FindMatch only runs from the
			// popup's background button action. On any other reachability it runs at once with
			// null arguments.
			if (netType == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				popUpWindow.SetBackGroundButtonAction (FindMatch);
				popUpWindow.SetTitle (String.Empty);
				popUpWindow.SetMessage (Language.Instance.GetText("FOR_BEST_EXPERIENCE_WIFI_IS_RECOMMENDED"));

				popUpWindow.gameObject.SetActive (true);
			}
			else
			{
				FindMatch (null, null);
			}
		}
	}

	private void FindMatch (object sender, EventArgs eventArgs)
	{
	
	}

	private void CancelProgrammaticRequest ()
	{
		isProgrammaticRequest = false;
	}

	/// <summary>
	/// Shows (true) or hides (false) the buy-all-levels offer. With GConst.ChinaMobile it opens
	/// that billing view and returns to level select. Otherwise the popup is created from a
	/// build-specific prefab on the first show, cached in popupBuyAllLevels, and only reactivated
	/// on later shows. Because of this the click handlers and excludeButtons entries are added only
	/// once.
	/// </summary>
	private void ShowBuyMoreLevelsMessage (bool value)
	{
		if (value)
		{
            if (GConst.ChinaMobile)
            {
                CmBillingAndroid.Instance.RunBillingView(true, false, "com.zenvavo.muffinknightfree.alllevels");
                OnButtonBackLevelSelectClicked(this, EventArgs.Empty);
            }
            else
            {
                if (popupBuyAllLevels)
                {
                    popupBuyAllLevels.gameObject.SetActive(true);
                }
                else
                {
                    if (GConst.OuyaBuild)
                    {
                        popupBuyAllLevels =
                            (PopUpScreenshotsLevels)Instantiate(popupBuyAllLevelsOuyaPrefab);

                        // Ouya prices come in cents, so a priceInCents of 199 shows as "$1.99".
                        if (moreLevelsOuyaProduct != null)
                            popupBuyAllLevels.buttonUnlockAllLevels.buttonText.SetText(Language.Instance.GetText("UNLOCK") + "\n$" + moreLevelsOuyaProduct.priceInCents / 100.0f);
                    }
                    else if (GConst.UseAmazonIAP)
                    {
                        popupBuyAllLevels =
                            (PopUpScreenshotsLevels)Instantiate(popupBuyAllLevelsAmazonPrefab);
                    }
                    else
                    {
                        popupBuyAllLevels =
                            (PopUpScreenshotsLevels)Instantiate(popupBuyAllLevelsPrefab);
                    }
                    
                    popupBuyAllLevels.gameObject.AddNewTextMeshesToLanguageUpdates();

                    popupBuyAllLevels.buttonDismissPopup.clicked += OnButtonDismissPopupClicked;

                    // On Amazon builds the full-version button only dismisses the popup. On every
                    // other build it opens the store page.
                    if (GConst.UseAmazonIAP)
                    {
                        popupBuyAllLevels.buttonGetFullVersion.clicked += OnButtonDismissPopupClicked;
                    }
                    else
                    {
                        popupBuyAllLevels.buttonGetFullVersion.clicked += OnButtonGetFullVersionClicked;
                    }

                    if (popupBuyAllLevels.buttonUnlockAllLevels)
                    {
                        popupBuyAllLevels.buttonUnlockAllLevels.clicked += OnButtonUnlockAllLevelsClicked;
                    }

                    // The popup's buttons are added to the excludeButtons lists of the
                    // level-select back, play and find-match buttons. Each button is checked
                    // first, because any of them may be missing from the prefab in use.
                    buttonBackLevelSelect.excludeButtons.Add(popupBuyAllLevels.buttonDismissPopup);
                    buttonPlayLevelSelect.excludeButtons.Add(popupBuyAllLevels.buttonDismissPopup);

                    if (buttonGCFindMatch)
                    {
                        buttonGCFindMatch.excludeButtons.Add(popupBuyAllLevels.buttonDismissPopup);

                        if (popupBuyAllLevels.buttonGetFullVersion)
                        {
                            buttonGCFindMatch.excludeButtons.Add(popupBuyAllLevels.buttonGetFullVersion);
                        }

                        buttonGCFindMatch.excludeButtons.Add(popupBuyAllLevels.buttonUnlockAllLevels);
                    }

                    if (popupBuyAllLevels.buttonGetFullVersion)
                    {
                        buttonBackLevelSelect.excludeButtons.Add(popupBuyAllLevels.buttonGetFullVersion);
                        buttonPlayLevelSelect.excludeButtons.Add(popupBuyAllLevels.buttonGetFullVersion);
                    }

                    if (popupBuyAllLevels.buttonUnlockAllLevels)
                    {
                        buttonBackLevelSelect.excludeButtons.Add(popupBuyAllLevels.buttonUnlockAllLevels);
                        buttonPlayLevelSelect.excludeButtons.Add(popupBuyAllLevels.buttonUnlockAllLevels);
                    }

                    if (popupBuyAllLevels.buttonGetFullVersion && popupBuyAllLevels.buttonUnlockAllLevels)
                    {
                        GConst.PrepForKorean(popupBuyAllLevels.buttonGetFullVersion.transform.parent,
                            popupBuyAllLevels.buttonUnlockAllLevels.transform.parent.gameObject, -1.023897f);
                    }
                }

                // All three back buttons stay disabled while the popup is up. Each popup handler
                // below turns them back on before it hides the popup.
                buttonBackLevelSelect.enabled = false;
                buttonBackLevelSelectGC.enabled = false;
                buttonBackLevelSelectWL.enabled = false;

                if (popupBuyAllLevels.buttonUnlockAllLevels)
                {
                    // textUnlockAllLevelsPrice may already hold an Ouya price set by
                    // PopulateDemoPopUpPricesOuya.
                    popupBuyAllLevels.buyLevelsText.SetText(textUnlockAllLevelsPrice);
                }
            }
		}
		else if(popupBuyAllLevels)
		{
			popupBuyAllLevels.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Scans an Ouya product list for the all-levels product and builds its localized unlock label
	/// in USD, for example 299 cents gives "2.99 USD". The text is cached in
	/// textUnlockAllLevelsPrice so a popup created later can use it. If the popup already exists it
	/// is updated now.
	/// </summary>
	private void PopulateDemoPopUpPricesOuya(List<OuyaSDK.Product> productList)
	{
		foreach (var product in productList)
		{
			if(product.identifier == "com.zenvavo.muffinknightfree.alllevels")
			{
				print("textUnlockAllLevelsPrice 0 = " + textUnlockAllLevelsPrice);
				textUnlockAllLevelsPrice = Language.Instance.GetText ("UNLOCK") + "\n" +product.priceInCents/100.0f + " USD";
				
				print("buttonDemoPopUpUnlockAllLevels = " + textUnlockAllLevelsPrice);

				if (popupBuyAllLevels)
					popupBuyAllLevels.buyLevelsText.SetText(textUnlockAllLevelsPrice);
			}
		}
	}

	/// <summary>
	/// Shows or hides the points shop and refreshes the current-points label from the stored points
	/// value. When showing, it labels the eight buttons in a fixed order. List position i reads
	/// PayInf i, so the order here must match buttonObjName in OnBuyPointsPressed and the 0–7 range
	/// in purchaseSuccess.
	/// </summary>
	public void ShowBuyPointsMenu (bool b, List<StoreKitProduct> l = null, AMGListingInformation li = null)
	{
		TweenKnights ();

		if(buyPointsMenuCurrentPoints)
		{
			buyPointsMenuCurrentPoints.SetText (Language.Instance.GetText ("POINTS") + "\n" + PrefsWriter.GetValueCS ("L.U.P.", 0));
		}

        if (b)
		{
			List<Button> buttons = new List<Button> ();

			buttons.Add (buttonBuyPoints5);
			buttons.Add(buttonBuyPoints15);
			buttons.Add(buttonBuyPoints25);
			buttons.Add(buttonBuyPoints50);
			buttons.Add(buttonBuyPoints100);
			buttons.Add(buttonBuyPoints100add1);
			buttons.Add(buttonBuyPoints100add2);
			buttons.Add(buttonBuyPoints100add3);
			for (int i = 0; i != buttons.Count; ++i)
			{
				var btn = buttons[i];
				PurchaseAndroid.PayInf info = PurchaseAndroid.getInstance().getPayInfByIndex(i);
				btn.buttonText.SetText(Language.Instance.GetText ("BUY") + " " +info.pointNum + Language.Instance.GetText("POINTS") + "\n" + info.priceNum + Language.Instance.GetText("YUAN"));
			}
		}


		groupBuyPointsMenu.SetActive (b);
	}

	/// <summary>
	/// Ouya version of the points shop. Product labels are matched to buttons by identifier, not by
	/// position, so only the five base tiers get labels and the three "add" buttons keep their old
	/// text.
	/// </summary>
	public void ShowBuyPointsMenuOuya (bool b, List<OuyaSDK.Product> l = null)
	{
		TweenKnights ();

		if(buyPointsMenuCurrentPoints)
		{
			buyPointsMenuCurrentPoints.SetText (Language.Instance.GetText ("POINTS") + "\n" + PrefsWriter.GetValueCS ("L.U.P.", 0));
		}

		if (l != null)
		{
			// Sorts the caller's list in place, in ascending price order. For example, prices of
			// 499, 99 and 199 cents become 99, 199, 499.
			l.Sort(
				delegate( OuyaSDK.Product p1,
					OuyaSDK.Product p2 )
				{
					double val1 = Convert.ToDouble(p1.priceInCents);
					double val2 = Convert.ToDouble(p2.priceInCents);
					return val1.CompareTo(val2);
				} 
			);

			for (var i = 0; i < l.Count; i++)
			{
				string s = Language.Instance.GetText ("BUY") + " "+ l[i].name + "\n$" + l[i].getPriceInCents() / 100.0f;

				if(l[i].identifier == "com.zenvavo.muffinknight.5points.m")
				{
					buttonBuyPoints5.buttonText.SetText(s);
				}

				else if(l[i].identifier == "com.zenvavo.muffinknight.15points.m")
				{
					buttonBuyPoints15.buttonText.SetText(s);
				}

				else if(l[i].identifier == "com.zenvavo.muffinknight.25points.m")
				{
					buttonBuyPoints25.buttonText.SetText(s);
				}

				else if(l[i].identifier == "com.zenvavo.muffinknight.50points.m")
				{
					buttonBuyPoints50.buttonText.SetText(s);
				}

				else if(l[i].identifier == "com.zenvavo.muffinknight.100points.m")
				{
					buttonBuyPoints100.buttonText.SetText(s);
				}
			}	

		}

		groupBuyPointsMenu.SetActive (b);
	}

	/// <summary>
	/// A "$" currency is put in front of the price, for example "0.99" gives "$0.99". Any other
	/// code goes after the price as the symbol from CurrencyTable, separated by a space.
	/// </summary>
	private string GetPriceAndCurrency (string price, string currencyString)
	{
		if(currencyString.Equals ("$"))
			return currencyString + price;
		else
			return price + " " + CurrencyTable.GetSymbolStringforCurrency (currencyString);
	}

	/// <summary>
	/// Re-enables the back buttons that ShowBuyMoreLevelsMessage disabled, opens the Android market
	/// page, then hides the popup.
	/// </summary>
	private void OnButtonGetFullVersionClicked (object sender, EventArgs eventArgs)
	{
		buttonBackLevelSelect.enabled = true;
		buttonBackLevelSelectGC.enabled = true;
		buttonBackLevelSelectWL.enabled = true;
		Application.OpenURL ("market://details?id=com.zenvavo.muffinknight");
		ShowBuyMoreLevelsMessage (false);
	}

	/// <summary>
	/// Starts the all-levels purchase through the billing service for this build. Amazon builds
	/// start no purchase here. It then stops LAN broadcasting, disconnects multiplayer, hides both
	/// level-select menus and shows the waiting-for-transaction status.
	/// </summary>
	private void OnButtonUnlockAllLevelsClicked (object sender, EventArgs eventArgs)
	{
		buttonBackLevelSelect.enabled = true;
		buttonBackLevelSelectGC.enabled = true;
		buttonBackLevelSelectWL.enabled = true;
        if (GConst.ChinaMobile)
        {
            CmBillingAndroid.Instance.RunBillingView(true, false, "com.zenvavo.muffinknightfree.alllevels");
        }

        else if (GConst.OuyaBuild)
        {
            OuyaSDK.requestPurchase (new OuyaSDK.Purchasable ("com.zenvavo.muffinknightfree.alllevels"));
        }

        else if (!GConst.UseAmazonIAP)
        {
            GoogleIAB.purchaseProduct("com.zenvavo.muffinknightfree.alllevels");
        }

        if (lanBroadcastService)
			lanBroadcastService.StopBroadCasting ();

		MultiplayerDisconnect ();
		ShowLevelSelectMenu (false);
		ShowLevelSelectMenuWL (false, false);
		ShowWaitingForTransaction (true);
		ShowBuyMoreLevelsMessage (false);
	}

	private void OnButtonDismissPopupClicked (object sender, EventArgs eventArgs)
	{
		buttonBackLevelSelect.enabled = true;
		buttonBackLevelSelectGC.enabled = true;
		buttonBackLevelSelectWL.enabled = true;
		ShowBuyMoreLevelsMessage (false);
	}

	/// <summary>
	/// Shows or hides the whole status-message group. When shown, it starts the 30-second purchase
	/// timer only if the build's store can take payments: Ouya once its IAP init is complete,
	/// Google when google_billing_supported is set. Otherwise it shows the not-allowed message
	/// instead. Amazon builds always get the not-allowed message.
	/// </summary>
	public void ShowWaitingForTransaction (bool value)
	{
		ActivateStatusMessage (value);

		if(value)
		{
			if(GConst.OuyaBuild)
			{
				if(OuyaSDK.isIAPInitComplete())
				{
					StartCoroutine("PurchaseWaitingTimer", 30.0f);
					buttonPurchaseFinish.gameObject.SetActive(false);
					purchaseStatusMessage.SetText (Language.Instance.GetText ("WAIT_FOR_TRANSACTION_TO_FINISH"));
				}
				else
				{
					purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
				}
			}
			else if (GConst.UseAmazonIAP)
			{
				purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
			}
			else
			{
				if(google_billing_supported)
				{
					StartCoroutine("PurchaseWaitingTimer", 30.0f);
					buttonPurchaseFinish.gameObject.SetActive(false);
					purchaseStatusMessage.SetText (Language.Instance.GetText ("WAIT_FOR_TRANSACTION_TO_FINISH"));
				}
				else
				{
					purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
				}
			}
		}
	}

	/// <summary>
	/// Counts down by frame time. Once fewer than half the seconds are left, it adds the remaining
	/// seconds, rounded up, to the message. With 30 seconds, at 14.2 it shows "...15". When time
	/// runs out it shows a timeout message and the finish button. OnPurchaseFailed and
	/// OnPurchaseCancelled stop it by name.
	/// </summary>
	private IEnumerator PurchaseWaitingTimer(float timeout)
	{
		var timer = timeout;

		while(timer > 0.0f)
		{
			timer -= Time.deltaTime;

			if(timer < timeout/2.0f)
			{
				purchaseStatusMessage.SetText (Language.Instance.GetText ("WAIT_FOR_TRANSACTION_TO_FINISH") + Mathf.CeilToInt(timer));
			}

			yield return null;
		}

		purchaseStatusMessage.SetText (Language.Instance.GetText ("PURCHASE_TAKING_TO_LONG"));
		buttonPurchaseFinish.gameObject.SetActive(true);
	}

	/// <summary>
	/// Started by name with 40 seconds while the Ouya product list is being requested. When time
	/// runs out it shows the cannot-connect message and the finish button. Nothing in this class
	/// stops it.
	/// </summary>
	private IEnumerator ConnectingToServerWaitingTimer(float timeout)
	{
		var timer = timeout;

		while(timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		purchaseStatusMessage.SetText (Language.Instance.GetText ("CANNOT_CONNECT_TO_SERVER"));
		buttonPurchaseFinish.gameObject.SetActive(true);
	}

	/// <summary>
	/// Finds the points tier from the sender's ToString, which for a Unity object has the form
	/// "name (Type)". The array order matches the button order in ShowBuyPointsMenu. If no name
	/// matches, index stays 0 and the first tier is bought. The game object's name is passed so
	/// PurchaseAndroid can address results back to this object.
	/// </summary>
	private void OnBuyPointsPressed(object sender, EventArgs ea)
	{
		string name = this.gameObject.name;

		string buttonName = sender.ToString ();
		string[] buttonObjName = { "Button_5Points (Button)",
			"Button_15Points (Button)",
			"Button_25Points (Button)",
			"Button_50Points (Button)",
			"Button_100Points (Button)",
			"Button_100Points_add1 (Button)",
			"Button_100Points_add2 (Button)",
			"Button_100Points_add3 (Button)"
		};
		int index = 0;
		for(int i = 0; i != buttonObjName.Length;++i)
		{
			Debug.Log("buttonObjName = " + buttonObjName[i] + "senderName = " + buttonName);
			if(buttonObjName[i].Equals(buttonName))
			{
				index = i;
				Debug.Log("buttonObjName = " + buttonObjName[i]);

			}
		}
		Debug.Log("just 5%%%%%%%%%%%!!!!!!!!!!!!! senderName = " + buttonName+ "index = " + index);
	
		PurchaseAndroid.getInstance().purchase(index, name, new callFun(this.purchaseSuccess), new callFun(this.purchaseSuccess), new callFun(this.purchaseFailed));
	
	}

	public void payCallBack(string payResult)
	{
		PurchaseAndroid.getInstance ().payCallBack (payResult);
	}

	private void OnButtonBuyPoints5Pressed(object sender, EventArgs ea)
	{

	}

	private void OnButtonBuyPoints15Pressed(object sender, EventArgs ea)
	
	{
	
	}

	private void OnButtonBuyPoints25Pressed(object sender, EventArgs ea)
	{

	}

	private void OnButtonBuyPoints50Pressed(object sender, EventArgs ea)
	{

	}

	private void OnButtonBuyPoints100Pressed(object sender, EventArgs ea)
	{

	}
	/// <summary>
	/// Result callback for PurchaseAndroid.purchase. code is a tier index as text. An out-of-range
	/// index, such as 9 or -1, is clamped to 0. The tier's pointNum is then parsed and passed to
	/// ShowTransactionStatusAndroid. int.Parse throws if either string is not a number.
	/// </summary>
	public void purchaseSuccess (string code)
	{
		Debug.Log ("code= " + code);
		int index = int.Parse (code);
		if (index < 0 || index > 7) 
			index = 0;
		string key = PurchaseAndroid.getInstance().getPayInfByIndex(index).pointNum;

		ShowTransactionStatusAndroid (int.Parse(key));
	}

	public void purchaseFailed (string code)
	{
	}

	/// <summary>
	/// Activates or deactivates every Transform under the status message's parent, including the
	/// parent itself and inactive children, because of the includeInactive flag.
	/// </summary>
	private void ActivateStatusMessage(bool value)
	{
		var statusMessageTransforms = purchaseStatusMessage.transform.parent.GetComponentsInChildren<Transform> (true);

		foreach (var transform in statusMessageTransforms)
		{
			transform.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Starts a points purchase for productId on the build's store and hides the points shop. It
	/// shows either the waiting message with the 30-second timer or the not-allowed message with
	/// the finish button. In a ChineseOnlyBuild neither inner branch runs, so only the status group
	/// is activated.
	/// </summary>
	private void PurchaseProduct (string productId)
	{
		ActivateStatusMessage (true);

		if (GConst.UseAmazonIAP)
		{
			ShowBuyPointsMenu (false);

			buttonPurchaseFinish.gameObject.SetActive (true);
			purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
		}
		else
		{
		if(!GConst.ChineseOnlyBuild)
		{
			if(!GConst.OuyaBuild)
			{
				if(google_billing_supported)
				{
					GoogleIAB.purchaseProduct(productId);
					ShowBuyPointsMenu (false);

					buttonPurchaseFinish.gameObject.SetActive(false);
					purchaseStatusMessage.SetText (Language.Instance.GetText ("WAIT_FOR_TRANSACTION_TO_FINISH"));
					StartCoroutine("PurchaseWaitingTimer", 30.0f);
				}
				else
				{
					ShowBuyPointsMenu (false);

					buttonPurchaseFinish.gameObject.SetActive(true);
					purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
				}

				
			}
			else
			{
				if(OuyaSDK.isIAPInitComplete())
				{
					OuyaSDK.requestPurchase (productId);
					ShowBuyPointsMenuOuya (false);
					StartCoroutine("PurchaseWaitingTimer", 30.0f);
					buttonPurchaseFinish.gameObject.SetActive(false);
					purchaseStatusMessage.SetText (Language.Instance.GetText ("WAIT_FOR_TRANSACTION_TO_FINISH"));
				}
				else
				{
					ShowBuyPointsMenu (false);

					buttonPurchaseFinish.gameObject.SetActive(true);
					purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
				}
			}
		}
		}
	}

	/// <summary>
	/// Handles the unlock button for the selected level. Demo builds send level-list indexes of 4
	/// and up to the buy-all-levels popup. The selected item's index is offset by 2 to get the
	/// GConst.Level value, so index 0 is level 2.
	/// </summary>
	private void OnButtonForceUnlockPressed(object sender, EventArgs ea)
	{
		if(GConst.DemoModeLevels)
		{
			if(levelSelectScrollList.SelectedItem.Index >= 4)
			{
				ShowBuyMoreLevelsMessage (true);
				return;
			}
		}
		int curPoints = PrefsWriter.GetValueCS ("L.U.P.", 0);

		selectedLevel = levelSelectScrollList.SelectedItem.Index + 2;
		PurchaseAndroid.getInstance ().getTanChuangState ();
		PurchaseAndroid.getInstance ().getSimCardType ();
		bool UnLockKey = ToolsFun.GetInstance ().GetUnLockGame ();
		bool showVipState = PurchaseAndroid.m_showVipState;
		// When the game is not unlocked and PurchaseAndroid.m_showVipState is set, indexes from 2
		// upward open the unlock overlay and not the points dialog.
		if (!UnLockKey && levelSelectScrollList.SelectedItem.Index >= 2 && showVipState) 
		{
			ShowUnLockGame ();
			return;
		}

		int levelPrice = GConst.levelInfo[(GConst.Level)selectedLevel].levelUnlockCost;
		
		string leveName = Language.Instance.GetText ("SCENE") + " " + Language.Instance.GetText(GConst.levelInfo[(GConst.Level)selectedLevel].levelNameKey);


		// If the price is more than the points held, the dialog offers to buy the shortfall. For
		// example, a price of 30 with 12 points gives 18. Otherwise it asks to confirm the unlock.
		// Either way the scroll list is hidden until a dialog button brings it back.
		if(levelPrice > curPoints)
		{
			ShowConfirmStatusMessage(Language.Instance.GetText ("BUY_SOME_POINTS"), 
				String.Format(Language.Instance.GetText ("YOU_HAVE_INSUFICIENT_POINTS_TO_UNLOCK"), leveName, (levelPrice - curPoints)),
				OnAcceptBuyMorePoints, OnDeclineUnlockLevelorBuyPoints);		

			levelSelectScrollList.gameObject.SetActive (false);
		}
		else
		{
			ShowConfirmStatusMessage(Language.Instance.GetText ("UNLOCK_AWESOME_LEVEL"), 
				String.Format(Language.Instance.GetText ("YOU_ARE_ABOUT_TO_UNLOCK"), curPoints, leveName, levelPrice),
				OnAcceptUnlockLevel, OnDeclineUnlockLevelorBuyPoints);

			levelSelectScrollList.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Reads the points value again, reports event id selectedLevel + 11 (level 2 gives 13), and
	/// stores the unlock flag under the level's sceneName. It then writes back the points minus the
	/// price and re-runs the selection handler so the list reflects the unlock.
	/// </summary>
	private void OnAcceptUnlockLevel (object sender, EventArgs args)
	{
		int curPoints = PrefsWriter.GetValueCS ("L.U.P.",0);
		int levelPrice = GConst.levelInfo[(GConst.Level)selectedLevel].levelUnlockCost;

		int indexKey = selectedLevel+11;
		PurchaseAndroid.getInstance().SendEevent(indexKey,"","","");


		PrefsWriter.SetValueCSPM ("LevelUnlocked" + GConst.levelInfo[(GConst.Level)selectedLevel].sceneName, true);
		
		curPoints -= levelPrice;
		PrefsWriter.SetValueCS ("L.U.P.", curPoints);
		EnableDisableSliderElements(levelSelectScrollList, true);
		OnLevelScrollistSelectedItemChanged (levelSelectScrollList.SelectedItem, null);

		popUpMessage.Hide();
		levelSelectScrollList.gameObject.SetActive (true);
	}

	private void OnDeclineUnlockLevelorBuyPoints (object sender, EventArgs args)
	{
		popUpMessage.Hide();
		levelSelectScrollList.gameObject.SetActive (true);
	}

	/// <summary>
	/// Restores the list and closes the dialog before opening the shop. The shop path may hide the
	/// level menu again.
	/// </summary>
	private void OnAcceptBuyMorePoints (object sender, EventArgs args)
	{
		levelSelectScrollList.gameObject.SetActive (true);
		popUpMessage.Hide();
		OnButtonBuyPointsPressed (sender, args);
	}

	/// <summary>
	/// Loads all fields of the shared popUpMessage before Show, so each call replaces the callbacks
	/// from the previous dialog.
	/// </summary>
	private void ShowConfirmStatusMessage(string title, string description, EventHandler onPositiveButtonPressed,
		EventHandler onNegativeButtonPressed)
	{
		popUpMessage.title = title;
		popUpMessage.description = description;
		popUpMessage.onPositiveButtonPressed = onPositiveButtonPressed;
		popUpMessage.onNegativeButtonPressed = onNegativeButtonPressed;
		popUpMessage.popUpWindow = popupWithDescriptionAndConfirmButtons;
		popUpMessage.soundAppear = soundPop;

		popUpMessage.Show ();
	}

	/// <summary>
	/// Entry from the main menu. It sets m_shopBackToMainMenu so the shop knows where to go back
	/// to, then opens the shop and hides the main menu.
	/// </summary>
	public void OnButtonBuyPointsPressed()
	{
		m_shopBackToMainMenu = true;
		OnButtonBuyPointsPressed (null, null);
		ShowMainMenu (false);
	}

	//买金币
	private void OnButtonBuyPointsPressed (object sender, EventArgs args)
	{
		Debug.Log("jin ru jian ting bing qie fa huo la1!!!!!!!!!!!");
		// The build flags are checked in a fixed order: the LmMob offer wall takes priority and
		// returns early, then Amazon, then the Chinese-only build, then Ouya or Google after a
		// network check.
		if (GConst.UseChineseLmMob)
		{
			LmMobAndroidConnector.Instance.ShowOfferWall();
			return;
		}

		if (GConst.UseAmazonIAP)
		{
			ShowLevelSelectMenu (false);

			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				ShowBuyPointsMenu (true);
			}
			else
			{
				buttonPurchaseFinish.gameObject.SetActive (true);
				purchaseStatusMessage.gameObject.SetActive (true);
				purchaseStatusMessage.SetText (Language.Instance.GetText ("CHECK_NETWORK_REACHABILITY"));
			}
		}
		else if(GConst.ChineseOnlyBuild)
		{
			ShowLevelSelectMenu (false);
			ShowBuyPointsMenu (true);
		}
		else
		{
			
			ShowLevelSelectMenu (false);

			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				if(GConst.OuyaBuild)
				{
					if(OuyaSDK.isIAPInitComplete())
					{
						StartCoroutine("ConnectingToServerWaitingTimer", 40.0f);
						
						ShowLevelSelectMenu (false);
						
						// On Ouya the shop is not shown straight away. The product list is
						// requested from every purchasable on OuyaGameObject.Singleton, and
						// ouyaRequestType records which request the reply, received through
						// OuyaSDK.IGetProductsListener, belongs to. Meanwhile a connecting message
						// and the 40-second timer are shown.
						ouyaProductsToBuy = null;
						var ouyasdkProductList = new List<OuyaSDK.Purchasable>();
						
						foreach (var purchasable in OuyaGameObject.Singleton.Purchasables)
						{
							ouyasdkProductList.Add(new OuyaSDK.Purchasable(purchasable));
						}
						
						OuyaSDK.requestProductList(ouyasdkProductList);
						ouyaRequestType = OuyaRequestType.BUY_POINTS;
						
						buttonPurchaseFinish.gameObject.SetActive (false);
						purchaseStatusMessage.gameObject.SetActive (true);

						purchaseStatusMessage.SetText (Language.Instance.GetText ("CONNECTING_TO_SERVER"));
					}
					else
					{
						ShowLevelSelectMenu (false);
						
						buttonPurchaseFinish.gameObject.SetActive (true);
						purchaseStatusMessage.gameObject.SetActive (true);
						purchaseStatusMessage.SetText (Language.Instance.GetText ("YOU_ARE_NOT_ALLOWED_TO_MAKE_PAYMENTS"));
					}
				}
				else
				{

					InitMarketWithProducts ();
					ShowBuyPointsMenu (true);

				}
			}
			else
			{
				buttonPurchaseFinish.gameObject.SetActive (true);
				purchaseStatusMessage.gameObject.SetActive (true);
				purchaseStatusMessage.SetText (Language.Instance.GetText ("CHECK_NETWORK_REACHABILITY"));
			}
		}
	}

	/// <summary>
	/// Stops the purchase countdown so its timeout text does not overwrite this message, then shows
	/// the finish button. OnPurchaseCancelled follows the same steps.
	/// </summary>
	public void OnPurchaseFailed (string error)
	{
		StopCoroutine("PurchaseWaitingTimer");
		purchaseStatusMessage.SetText ("Purchase failed");
		buttonPurchaseFinish.gameObject.SetActive(true);
	}

	public void OnPurchaseFailedAndroid(string error)
	{
		OnPurchaseFailed (error);
	}

	public void OnPurchaseCancelledAndroid(string productId, string payload)
	{
		OnPurchaseCancelled (productId);
	}

	public void OnPurchaseCancelled (string error)
	{
		StopCoroutine("PurchaseWaitingTimer");
		purchaseStatusMessage.SetText ("PURCHASE_CANCELED");
		buttonPurchaseFinish.gameObject.SetActive (true);
	}

	/// <summary>
	/// The all-levels and all-characters products are kept: buying either clears its demo-mode
	/// pref. The finish button shows only when no popup window is open and the status message is
	/// visible. Any other product id is consumed so it can be bought again.
	/// </summary>
	private void OnPurchaseSuccessfullAndroid (GooglePurchase purchase)
	{
		inPurchase = true;
		if(purchase.productId.Equals("com.zenvavo.muffinknightfree.alllevels"))
		{
			purchaseStatusMessage.SetText("YOU_PURCHASED_MORE_LEVELS");
			PrefsWriter.SetValue ("DEMO_MODE_LVLS", false);

			if(!popUpWindow.gameObject.activeInHierarchy && purchaseStatusMessage.gameObject.activeInHierarchy)
				buttonPurchaseFinish.gameObject.SetActive(true);
		}
		else if(purchase.productId.Equals("com.zenvavo.muffinknightfree.allcharacters"))
		{
			purchaseStatusMessage.SetText("YOU_PURCHASED_OTHER_CHARACTERS");
			PrefsWriter.SetValue ("DEMO_MODE_CHARACTERS", false);

			if(!popUpWindow.gameObject.activeInHierarchy && purchaseStatusMessage.gameObject.activeInHierarchy)
				buttonPurchaseFinish.gameObject.SetActive(true);
		}
		else
		{
			GoogleIAB.consumeProduct (purchase.productId);
		}
	}

	/// <summary>
	/// Restores ownership from the owned-purchase query. Owning either full-version product clears
	/// its demo-mode pref. Any other owned product is added to consumingProducts and consumed. An
	/// empty list changes nothing.
	/// </summary>
	private void OnQueryProductsSuccessfull (List<GooglePurchase> purchases, List<GoogleSkuInfo> catalog)
	{
		bool productLevelsIsValid = true;
		bool productCharactersIsValid = true;

		foreach (var purchase in purchases)
		{
			if (purchase.productId.Equals("com.zenvavo.muffinknightfree.alllevels"))
			{
				productLevelsIsValid = false;
			}
			else if(purchase.productId.Equals("com.zenvavo.muffinknightfree.allcharacters"))
			{
				productCharactersIsValid = false;
			}
			else
			{
				consumingProducts.Add (purchase.productId);	
				GoogleIAB.consumeProduct (purchase.productId);
			}
		}

		if (!productLevelsIsValid)
		{
			PrefsWriter.SetValue ("DEMO_MODE_LVLS", false);
		}

		if (!productCharactersIsValid)
		{
			PrefsWriter.SetValue ("DEMO_MODE_CHARACTERS", false);
		}
	}
}
