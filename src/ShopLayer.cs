/*
 * Runs a three-tab shop screen and applies the rewards of its purchases. Tab buttons and arrow
 * touches move between panels through TabelButtonClick and SetCurPanelVisible, which swap tab
 * sprites and show third-pay hints. Each buy method records its slot in m_curPayIndex and hands a
 * product number to PurchaseAndroid, along with this object's name and its callbacks. The success
 * callbacks later read m_curPayIndex to grant points, items, chapters or level-ups through
 * ToolsFun and PrefsWriter, set first-pay flags and save. Product numbers are 0 to 5 for point
 * packs, 6 to 8 for items, 9 to 11 for bundles, and 12 and 13 for two single gifts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopLayer : MonoBehaviour
{
	public Button m_chongzhiButton;

	public Button m_daojuButton;

	public Button m_libaoButton;

	/// <summary>
	/// Filled in Start from the three public tab buttons; its index matches the panel and sprite
	/// arrays.
	/// </summary>
	private Button[] m_tabelButtons = new Button[3];

	/// <summary>
	/// Resources paths of the sprites a tab shows while it is not selected.
	/// </summary>
	private string[] m_imageDarkNames = new string[3];

	private string[] m_imageHightNames = new string[3];

	/// <summary>
	/// Each tab's own overrideSprite, captured in Start and restored when that tab is selected
	/// again.
	/// </summary>
	private Sprite[] m_defaultSprite = new Sprite[3];

	public GameObject[] m_panels = new GameObject[3];

	/// <summary>
	/// Index of the shown tab, 0 to 2; TabelButtonClick and Close keep it in step with the panels.
	/// </summary>
	private int m_curTabel;

	public GameObject m_thirdPayObj;

	public GameObject m_thirdPayObj1;

	public GameObject m_thirdPayObj2;

	public Text m_price0;

	public Text m_price2;

	public Text m_priceSB;

	public Text m_hadBuy0;

	public Text m_hadBuy2;

	public Text m_hadBuySB;

	public Button m_button0;

	public Button m_button2;

	public Button m_buttonSB;

	/// <summary>
	/// Slot of the purchase in progress. The success callbacks read it, so it must stay unchanged
	/// until the callback for the current purchase runs.
	/// </summary>
	private int m_curPayIndex;

	public Text m_thirdPayTip;

	public GameObject m_payTip;

	/// <summary>
	/// One first-pay hint per product number 0 to 11, shown by InitObjectTip while that product's
	/// first-pay flag is 0.
	/// </summary>
	public GameObject[] m_objectsTips = new GameObject[12];

	public GameObject m_obj;

	public GameObject m_hadBuyObj;

	public Button m_buyObjButton;

	public GameObject m_thirdBuyObj;

	public GameObject m_giftLayer;

	public Text m_thirdPayPrice;

	public Text m_yuanText;

	public GameObject m_thirdShowButton;

	public GameObject m_buyBYObj;

	public GameObject m_getBYPointObj;

	public GameObject m_getBYParentObj;

	public GameObject m_hadGetBYObj;

	public GameObject m_byxqObj;

	public Button m_showGetUiButton;

	public Button m_byPurchaseButton;

	public Button m_byGetButton;

	/// <summary>
	/// Claim buttons for the three spending tiers in ShowGiftGet; m_hadGetButton holds the matching
	/// claimed markers.
	/// </summary>
	public GameObject[] m_getButton = new GameObject[3];

	public GameObject[] m_hadGetButton = new GameObject[3];

	public GameObject m_xiangQ;

	private void Start()
	{
		this.m_curTabel = 0;
		this.m_curPayIndex = 0;
		this.m_tabelButtons[0] = this.m_chongzhiButton;
		this.m_tabelButtons[1] = this.m_daojuButton;
		this.m_tabelButtons[2] = this.m_libaoButton;
		this.m_imageDarkNames[0] = "chongzhidark";
		this.m_imageDarkNames[1] = "daojudark";
		this.m_imageDarkNames[2] = "libaodark";
		for (int i = 0; i != 3; i++)
		{
			// Must run before any SetCurPanelVisible call, because selecting a tab restores this
			// cached sprite.
			this.m_defaultSprite[i] = this.m_tabelButtons[i].GetComponent<Image>().overrideSprite;
		}
		this.SetCurPanelVisible(0, true);
		this.SetCurPanelVisible(1, false);
		this.SetCurPanelVisible(2, false);
	}

	/// <summary>
	/// A selected tab gets its cached sprite and an unselected one loads its dark sprite by name.
	/// For the given tab, the matching third-pay object is hidden, while the shared tip and show
	/// button follow gIsThirdPay.
	/// </summary>
	public void SetCurPanelVisible(int i, bool visible)
	{
		if (visible)
		{
			this.m_tabelButtons[i].GetComponent<Image>().overrideSprite = this.m_defaultSprite[i];
		}
		else
		{
			this.m_tabelButtons[i].GetComponent<Image>().overrideSprite = Resources.Load(this.m_imageDarkNames[i], typeof(Sprite)) as Sprite;
		}
		this.m_panels[i].SetActive(visible);
		if (i == 0)
		{
			if (PurchaseAndroid.gIsThirdPay)
			{
				this.m_thirdPayObj.SetActive(false);
				this.m_thirdPayTip.gameObject.SetActive(true);
				this.m_thirdShowButton.SetActive(true);
			}
			else
			{
				this.m_thirdPayObj.SetActive(false);
				this.m_thirdPayTip.gameObject.SetActive(false);
				this.m_thirdShowButton.SetActive(false);
			}
		}
		else if (i == 1)
		{
			if (PurchaseAndroid.gIsThirdPay)
			{
				this.m_thirdPayObj1.SetActive(false);
				this.m_thirdPayTip.gameObject.SetActive(true);
				this.m_thirdShowButton.SetActive(true);
			}
			else
			{
				this.m_thirdPayObj1.SetActive(false);
				this.m_thirdPayTip.gameObject.SetActive(false);
				this.m_thirdShowButton.SetActive(false);
			}
		}
		else if (PurchaseAndroid.gIsThirdPay)
		{
			this.m_thirdPayObj2.SetActive(false);
			this.m_thirdPayTip.gameObject.SetActive(true);
			this.m_thirdShowButton.SetActive(true);
		}
		else
		{
			this.m_thirdPayObj2.SetActive(false);
			this.m_thirdPayTip.gameObject.SetActive(false);
			this.m_thirdShowButton.SetActive(false);
		}
	}

	public void TabelButtonClick(int bTy)
	{
		// Clicking the tab already shown does nothing, so its panel is not refreshed.
		if (bTy == this.m_curTabel)
		{
			return;
		}
		this.SetCurPanelVisible(this.m_curTabel, false);
		this.SetCurPanelVisible(bTy, true);
		// The bundle tab re-reads its bought state each time it is opened.
		if (bTy == 2)
		{
			this.updateLibaoText();
		}
		this.m_curTabel = bTy;
	}

	public void buyPoint(int index)
	{
		string name = base.gameObject.name;
		this.m_curPayIndex = index;
		// Product numbers 0 to 5 are point packs. The second callback is the third-pay success
		// path, which can grant the first-purchase double.
		PurchaseAndroid.getInstance().purchase(index, name, new callFun(this.purchasePointSuccess), new callFun(this.purchasePointSuccessThird), new callFun(this.purchasePointFailed));
	}

	public void ThirdBuyLiBao(int index)
	{
		string name = base.gameObject.name;
		this.m_curPayIndex = index;
		// Third-pay entry for point packs; it passes no plain-success callback.
		PurchaseAndroid.getInstance().purchaseThird(index, name, new callFun(this.purchasePointSuccessThird), new callFun(this.purchasePointFailed));
	}

	public void purchasePointSuccess(string index)
	{
		this.showResult(true);
		Debug.Log("purchasePointSuccess cur index = " + this.m_curPayIndex);
		// Points granted for pack slots 0 to 5 and added to the "L.U.P." count; slot 3, for
		// instance, adds 20.
		int[] points = new int[]
		{
			1,
			6,
			15,
			20,
			30,
			50
		};
		int pointCount = PrefsWriter.GetValueCS<int>("L.U.P.", 0);
		pointCount += points[this.m_curPayIndex];
		PrefsWriter.SetValueCS<int>("L.U.P.", pointCount);
        PurchaseAndroid.getInstance().PayEvent(this.m_curPayIndex);
	}

	public void purchasePointSuccessThird(string index)
	{
		this.showResult(true);
		Debug.Log("purchasePointSuccess cur index = " + this.m_curPayIndex);
		int[] points = new int[]
		{
			1,
			6,
			15,
			20,
			30,
			50
		};
		int pointCount = PrefsWriter.GetValueCS<int>("L.U.P.", 0);
		int firstPay = ToolsFun.GetInstance().GetFirstPay(this.m_curPayIndex);
		int multiple = 1;
		// A first-pay flag of 0 doubles the pack: slot 2 bought for the first time adds 15 × 2 =
		// 30, and later buys add 15.
		if (firstPay == 0)
		{
			multiple = 2;
		}
		pointCount += points[this.m_curPayIndex] * multiple;
		PrefsWriter.SetValueCS<int>("L.U.P.", pointCount);
        PurchaseAndroid.getInstance().PayEvent(this.m_curPayIndex);
		// Amounts added to the third-pay total, which ShowGiftGet compares with its 6, 12 and 30
		// tiers; slot 2 adds 12.
		int[] prices = new int[]
		{
			1,
			6,
			12,
			15,
			20,
			30
		};
		int thirdMoney = ToolsFun.GetInstance().GetThirdMoney();
		thirdMoney += prices[this.m_curPayIndex];
		ToolsFun.GetInstance().SetThirdMoney(thirdMoney);
		ToolsFun.GetInstance().SavePlayerData();
		// The slot's hint is hidden and its flag set to 1 after the purchase, so the double
		// applies only once.
		this.m_objectsTips[this.m_curPayIndex].SetActive(false);
		ToolsFun.GetInstance().SetFirstPay(this.m_curPayIndex, 1);
	}

	public void SetObjectTips(int i, bool visible)
	{
		this.m_objectsTips[i].SetActive(visible);
	}

	public void purchasePointFailed(string index)
	{
		this.showResult(false);
	}

	public void ThirdBuyItem(int index)
	{
		string name = base.gameObject.name;
		this.m_curPayIndex = index;
		// Item slots 0 to 2 map to product numbers 6 to 8.
		int index2 = index + 6;
		PurchaseAndroid.getInstance().purchaseThird(index2, name, new callFun(this.purchaseItemSuccessSB), new callFun(this.purchaseItemFailed));
	}

	public void buyItem(int index)
	{
		Debug.Log("buyItem cur index = " + index);
		// Slots 3 to 5 are paid with the in-game point count, while slots 0 to 2 go through
		// PurchaseAndroid.
		if (index > 2)
		{
			int pointCount = ToolsFun.GetInstance().GetPointCount();
			int[] prices = new int[]
			{
				1,
				1,
				2
			};
			// Costs are 1, 1 and 2 points, granting item 1, 2 or 0. For example, slot 5 bought
			// with 3 points leaves 1 point and adds one of item 0. Pay events are numbered 9 to
			// 11.
			if (pointCount >= prices[index - 3])
			{
				pointCount -= prices[index - 3];
				ToolsFun.GetInstance().SetPointCount(pointCount);
				int[] itemIndexes = new int[]
				{
					1,
					2,
					0
				};
				int itemCount = ToolsFun.GetInstance().GetItemCount(itemIndexes[index - 3]);
				itemCount++;
				ToolsFun.GetInstance().SetItemCount(itemIndexes[index - 3], itemCount);
				ToolsFun.GetInstance().SavePlayerData();
                PurchaseAndroid.getInstance().PayEvent(9 + index - 3);
			}
			else
			{
				// Too few points sends the player to tab 0.
				this.TabelButtonClick(0);
			}
		}
		else
		{
			string name = base.gameObject.name;
			this.m_curPayIndex = index;
			int index2 = index + 6;
			PurchaseAndroid.getInstance().purchase(index2, name, new callFun(this.purchaseItemSuccess), new callFun(this.purchaseItemSuccessSB), new callFun(this.purchaseItemFailed));
		}
	}

	public void purchaseItemSuccessSB(string index)
	{
		this.showResult(true);
		// Third-pay totals grow by 1, 1 or 2 for item slots 0 to 2.
		int[] prices = new int[]
		{
			1,
			1,
			2
		};
		int thirdMoney = ToolsFun.GetInstance().GetThirdMoney();
		thirdMoney += prices[this.m_curPayIndex];
		ToolsFun.GetInstance().SetThirdMoney(thirdMoney);
		ToolsFun.GetInstance().SavePlayerData();
		// First-pay flags for items sit at 6 to 8; the first buy grants 2 of the item and later
		// buys grant 1.
		int firstPay = ToolsFun.GetInstance().GetFirstPay(this.m_curPayIndex + 6);
		int itemCount = 1;
		if (firstPay == 0)
		{
			itemCount = 2;
		}
		// Slot 0 grants item 1, slot 1 grants item 2, and any other slot grants item 0, the same
		// mapping as the point-priced slots.
		if (this.m_curPayIndex == 0)
		{
			ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + itemCount);
		}
		else if (this.m_curPayIndex == 1)
		{
			ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + itemCount);
		}
		else
		{
			ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + itemCount);
		}
		ToolsFun.GetInstance().SetFirstPay(this.m_curPayIndex + 6, 1);
		this.SetObjectTips(this.m_curPayIndex + 6, false);
		PurchaseAndroid.getInstance().PayEvent(this.m_curPayIndex + 6);
		ToolsFun.GetInstance().SavePlayerData();
	}

	public void SetGiftBuyButtonState()
	{
		int giftBuyState = ToolsFun.GetInstance().GetGiftBuyState();
		if (giftBuyState == 1)
		{
			this.m_buyObjButton.gameObject.SetActive(false);
		}
	}

	public void purchaseItemSuccess(string index)
	{
		this.showResult(true);
		PurchaseAndroid.getInstance().PayEvent(this.m_curPayIndex + 6);
		// The plain-success path grants one item with no first-pay double; a slot outside 0 to 2
		// grants nothing.
		if (this.m_curPayIndex == 0)
		{
			ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + 1);
		}
		else if (this.m_curPayIndex == 1)
		{
			ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + 1);
		}
		else if (this.m_curPayIndex == 2)
		{
			ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + 1);
		}
		ToolsFun.GetInstance().SavePlayerData();
	}

	public void purchaseItemFailed(string index)
	{
		this.showResult(false);
	}

	public void payCallBack(string payResult)
	{
		PurchaseAndroid.getInstance().payCallBack(payResult);
	}

	public void showResult(bool enable)
	{
		// The pay tip reads this static result when it is shown.
		BuyTip.m_purchaseState = enable;
		this.m_payTip.SetActive(true);
	}

	public void buyLibao(int index)
	{
		Debug.Log("buyLibao cur index = " + index);
		string name = base.gameObject.name;
		this.m_curPayIndex = index;
		// Bundle slots 0 to 2 map to product numbers 9 to 11, while PayEvent reports them as 12 to
		// 14.
		int index2 = index + 9;
		PurchaseAndroid.getInstance().purchase(index2, name, new callFun(this.purchaseLibaoSuccess), new callFun(this.purchaseLibaoSuccessSB), new callFun(this.purchaseLibaoFailed));
	}

	public void buyLibaoThird(int index)
	{
		Debug.Log("buyLibao cur index = " + index);
		string name = base.gameObject.name;
		this.m_curPayIndex = index;
		int index2 = index + 9;
		PurchaseAndroid.getInstance().purchaseThird(index2, name, new callFun(this.purchaseLibaoSuccessSB), new callFun(this.purchaseLibaoFailed));
	}

	public void updateLibaoText()
	{
		// Only bundle 0 is shown here: a buy state of 0 shows the price and enables its button,
		// and anything else shows the bought label. Both values of gIsThirdPay lead to the same
		// result.
		int buyState = ToolsFun.GetInstance().GetBuyState(0, 1);
		if (buyState == 0)
		{
			if (PurchaseAndroid.gIsThirdPay)
			{
				this.m_hadBuy0.gameObject.SetActive(false);
				this.m_price0.gameObject.SetActive(true);
				this.m_button0.enabled = true;
			}
			else
			{
				this.m_hadBuy0.gameObject.SetActive(false);
				this.m_price0.gameObject.SetActive(true);
				this.m_button0.enabled = true;
			}
		}
		else if (PurchaseAndroid.gIsThirdPay)
		{
			this.m_button0.enabled = false;
			this.m_hadBuy0.gameObject.SetActive(true);
			this.m_price0.gameObject.SetActive(false);
		}
		else
		{
			this.m_button0.enabled = false;
			this.m_hadBuy0.gameObject.SetActive(true);
			this.m_price0.gameObject.SetActive(false);
		}
	}

	public void purchaseLibaoSuccessSB(string index)
	{
		this.showResult(true);
		PurchaseAndroid.getInstance().PayEvent(this.m_curPayIndex + 12);
		// Bundle 0 unlocks all chapters and is marked bought. Bundle 1 adds level-ups, 2 on first
		// pay and 1 afterwards. Bundle 2 adds 3 of each item, or 6 on first pay, and records buy
		// state 2.
		if (this.m_curPayIndex == 0)
		{
			ToolsFun.GetInstance().UnLockAllChapters();
			ToolsFun.GetInstance().SetBuyState(0, 1);
			this.updateLibaoText();
		}
		else if (this.m_curPayIndex == 1)
		{
			int levelUpCount = ToolsFun.GetInstance().GetLevelUpCount();
			int firstPay = ToolsFun.GetInstance().GetFirstPay(this.m_curPayIndex + 9);
			if (firstPay == 0)
			{
				levelUpCount += 2;
			}
			else
			{
				levelUpCount++;
			}
			ToolsFun.GetInstance().SetLevelUpCount(levelUpCount);
		}
		else if (this.m_curPayIndex == 2)
		{
			int firstPay = ToolsFun.GetInstance().GetFirstPay(this.m_curPayIndex + 9);
			int itemCount = 3;
			if (firstPay == 0)
			{
				itemCount = 6;
			}
			ToolsFun.GetInstance().SetBuyState(2, 1);
			this.updateLibaoText();
			ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + itemCount);
			ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + itemCount);
			ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + itemCount);
		}
		// Each bundle adds 6 to the third-pay total.
		int[] prices = new int[]
		{
			6,
			6,
			6
		};
		int thirdMoney = ToolsFun.GetInstance().GetThirdMoney();
		thirdMoney += prices[this.m_curPayIndex];
		ToolsFun.GetInstance().SetThirdMoney(thirdMoney);
		ToolsFun.GetInstance().SavePlayerData();
		// Bundle 0 has no first-pay flag of its own; its buy state limits it instead.
		if (this.m_curPayIndex != 0)
		{
			ToolsFun.GetInstance().SetFirstPay(this.m_curPayIndex + 9, 1);
			this.SetObjectTips(this.m_curPayIndex + 9, false);
		}
	}

	public void InitObjectTip()
	{
		// Tips 0 to 11 cover point packs, items and bundles by product number.
		for (int i = 0; i != 12; i++)
		{
			int firstPay = ToolsFun.GetInstance().GetFirstPay(i);
			if (firstPay == 0)
			{
				this.SetObjectTips(i, true);
			}
			else
			{
				this.SetObjectTips(i, false);
			}
		}
	}

	private void OnEnable()
	{
		// Runs every time the shop opens, so the tips and gift buttons follow the latest saved
		// state.
		PurchaseAndroid.getInstance().getSimCardType();
		this.InitObjectTip();
		this.SetGiftBuyButtonState();
		this.SetBYButtonState();
	}

	public void purchaseLibaoSuccess(string index)
	{
		this.showResult(true);
		PurchaseAndroid.getInstance().PayEvent(this.m_curPayIndex + 12);
		if (this.m_curPayIndex == 0)
		{
			ToolsFun.GetInstance().UnLockAllChapters();
			ToolsFun.GetInstance().SetBuyState(0, 1);
			this.updateLibaoText();
		}
		else if (this.m_curPayIndex == 1)
		{
			int levelUpCount = ToolsFun.GetInstance().GetLevelUpCount();
			levelUpCount++;
			ToolsFun.GetInstance().SetLevelUpCount(levelUpCount);
		}
		else if (this.m_curPayIndex == 2)
		{
			// The plain-success path for bundle 2 adds 2 to "L.U.P." and one of each item, with no
			// first-pay bonus.
			int pointCount = PrefsWriter.GetValueCS<int>("L.U.P.", 0);
			pointCount += 2;
			PrefsWriter.SetValueCS<int>("L.U.P.", pointCount);
			ToolsFun.GetInstance().SetBuyState(2, 1);
			this.updateLibaoText();
			ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + 1);
			ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + 1);
			ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + 1);
		}
	}

	public void purchaseLibaoFailed(string index)
	{
		this.showResult(false);
	}

	public void leftTouch()
	{
		// Wraps to the left: from 0 it goes to 2, and the modulo leaves 1 and 2 unchanged.
		int tabel = this.m_curTabel - 1;
		if (tabel < 0)
		{
			tabel = 2;
		}
		tabel %= 3;
		this.TabelButtonClick(tabel);
	}

	public void rightTouch()
	{
		int tabel = this.m_curTabel + 1;
		// Wraps to the right: from 2, 3 % 3 gives 0.
		tabel %= 3;
		this.TabelButtonClick(tabel);
	}

	public void quitShop()
	{
		base.gameObject.SetActive(false);
		AudioSource audioSource = base.gameObject.GetComponent<AudioSource>();
		if (audioSource)
		{
			audioSource.Play();
		}
	}

	public void ShowGiftGet()
	{
		this.m_giftLayer.SetActive(true);
		int thirdMoney = ToolsFun.GetInstance().GetThirdMoney();
		// Shows the saved third-pay total followed by the text of m_yuanText.
		this.m_thirdPayPrice.text = string.Empty + thirdMoney + this.m_yuanText.text;
		// Tiers open at 6, 12 and 30. With a total of 15, tiers 0 and 1 show a button and tier 2
		// shows neither. A reached tier shows its claim button while GetButtonGetState is 0, and
		// otherwise shows the claimed marker.
		if (thirdMoney >= 6)
		{
			this.m_getButton[0].SetActive(true);
			if (ToolsFun.GetInstance().GetButtonGetState(0) == 0)
			{
				this.m_getButton[0].SetActive(true);
				this.m_hadGetButton[0].SetActive(false);
			}
			else
			{
				this.m_getButton[0].SetActive(false);
				this.m_hadGetButton[0].SetActive(true);
			}
		}
		else
		{
			this.m_getButton[0].SetActive(false);
			this.m_hadGetButton[0].SetActive(false);
		}
		if (thirdMoney >= 12)
		{
			this.m_getButton[1].SetActive(true);
			if (ToolsFun.GetInstance().GetButtonGetState(1) == 0)
			{
				this.m_getButton[1].SetActive(true);
				this.m_hadGetButton[1].SetActive(false);
			}
			else
			{
				this.m_getButton[1].SetActive(false);
				this.m_hadGetButton[1].SetActive(true);
			}
		}
		else
		{
			this.m_getButton[1].SetActive(false);
			this.m_hadGetButton[1].SetActive(false);
		}
		if (thirdMoney >= 30)
		{
			this.m_getButton[2].SetActive(true);
			if (ToolsFun.GetInstance().GetButtonGetState(2) == 0)
			{
				this.m_getButton[2].SetActive(true);
				this.m_hadGetButton[2].SetActive(false);
			}
			else
			{
				this.m_getButton[2].SetActive(false);
				this.m_hadGetButton[2].SetActive(true);
			}
		}
		else
		{
			this.m_getButton[2].SetActive(false);
			this.m_hadGetButton[2].SetActive(false);
		}
	}

	public void CloseGiftGet()
	{
		this.m_giftLayer.SetActive(false);
	}

	public void GetGift(int index)
	{
		Debug.Log("GetGift cur index = " + index);
		// Out-of-range indexes fall back to tier 0. The threshold is not checked here; ShowGiftGet
		// decides which claim buttons are visible.
		if (index < 0 || index > 2)
		{
			index = 0;
		}
		// Tier rewards added to "L.U.P." are 10, 12 or 30, plus one of each item for tier 1 and
		// three of each for tier 2.
		int[] points = new int[]
		{
			10,
			12,
			30
		};
		int pointCount = PrefsWriter.GetValueCS<int>("L.U.P.", 0);
		pointCount += points[index];
		PrefsWriter.SetValueCS<int>("L.U.P.", pointCount);
		ToolsFun.GetInstance().SetButtonGetState(index, 1);
		this.m_getButton[index].SetActive(false);
		this.m_hadGetButton[index].SetActive(true);
		if (index == 1)
		{
			ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + 1);
			ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + 1);
			ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + 1);
		}
		else if (index == 2)
		{
			ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + 3);
			ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + 3);
			ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + 3);
		}
		ToolsFun.GetInstance().SavePlayerData();
	}

	public void purchaseSBGift()
	{
		string name = base.gameObject.name;
		this.m_curPayIndex = 0;
		int index = 12;
		// Product 12 uses the same handler for both success paths.
		PurchaseAndroid.getInstance().purchase(index, name, new callFun(this.purchaseSBGiftSuccess), new callFun(this.purchaseSBGiftSuccess), new callFun(this.purchaseSBGiftFailed));
	}

	public void purchaseSBGiftSuccess(string index)
	{
		this.showResult(true);
		int songBing = ToolsFun.GetInstance().GetSongBing();
		songBing += 10;
		ToolsFun.GetInstance().SetSongBing(songBing);
		// A gift buy state of 1 hides the buy button through SetGiftBuyButtonState, both here and
		// whenever the shop is enabled.
		ToolsFun.GetInstance().SetGiftBuyState(1);
		ToolsFun.GetInstance().SavePlayerData();
		this.SetGiftBuyButtonState();
	}

	public void purchaseSBGiftFailed(string index)
	{
		this.showResult(false);
	}

	public void ShowBYXiangqing()
	{
		this.m_byxqObj.SetActive(true);
		this.SetCurPanelVisible(0, false);
		this.SetCurPanelVisible(1, false);
		this.SetCurPanelVisible(2, false);
		this.m_byPurchaseButton.gameObject.SetActive(true);
		this.m_byGetButton.gameObject.SetActive(false);
	}

	public void purchaseBYGift()
	{
		string name = base.gameObject.name;
		this.m_curPayIndex = 0;
		int index = 13;
		// Product 13; both success paths share one handler.
		PurchaseAndroid.getInstance().purchase(index, name, new callFun(this.purchaseBYGiftSuccess), new callFun(this.purchaseBYGiftSuccess), new callFun(this.purchaseYBGiftFailed));
	}

	public void purchaseBYGiftSuccess(string index)
	{
		// Both flags are set before GetBYPoint runs. GetBYPoint grants 60 points and three of each
		// item, then sets the point flag back to 0. This handler then refreshes the buttons and
		// closes the detail view a second time.
		ToolsFun.GetInstance().SetBYGetState(1);
		ToolsFun.GetInstance().SetBYPointGetState(1);
		this.GetBYPoint();
		this.SetBYButtonState();
		this.Close();
		ToolsFun.GetInstance().SavePlayerData();
	}

	public void purchaseYBGiftFailed(string index)
	{
		this.showResult(false);
	}

	public void SetBYButtonState()
	{
		bool isLianTong = PurchaseAndroid.getInstance().getIsLianTong();
		// When getIsLianTong returns false, both the buy and get areas stay hidden regardless of
		// the saved state.
		if (!isLianTong)
		{
			this.m_buyBYObj.SetActive(false);
			this.m_getBYParentObj.SetActive(false);
			return;
		}
		int byGetState = ToolsFun.GetInstance().GetBYGetState();
		if (byGetState == 1)
		{
			this.m_buyBYObj.SetActive(false);
			this.m_getBYParentObj.SetActive(true);
		}
		else
		{
			this.m_buyBYObj.SetActive(true);
			this.m_getBYParentObj.SetActive(false);
		}
		// The get button is usable only while both flags read 1; otherwise the claimed marker
		// shows.
		if (ToolsFun.GetInstance().GetBYPointGetState() == 1 && byGetState == 1)
		{
			this.m_hadGetBYObj.SetActive(false);
			this.m_showGetUiButton.interactable = true;
		}
		else
		{
			this.m_hadGetBYObj.SetActive(true);
			this.m_showGetUiButton.interactable = false;
		}
	}

	public void ShowGetUI()
	{
		this.m_byxqObj.SetActive(true);
		this.m_byPurchaseButton.gameObject.SetActive(false);
		this.m_byGetButton.gameObject.SetActive(true);
		this.SetCurPanelVisible(0, false);
		this.SetCurPanelVisible(1, false);
		this.SetCurPanelVisible(2, false);
	}

	public void GetBYPoint()
	{
		ToolsFun.GetInstance().SetBYPointGetState(0);
		int pointCount = ToolsFun.GetInstance().GetPointCount();
		// These points go to ToolsFun's point count, the same count that buyItem spends.
		pointCount += 60;
		ToolsFun.GetInstance().SetPointCount(pointCount);
		ToolsFun.GetInstance().SetItemCount(0, ToolsFun.GetInstance().GetItemCount(0) + 3);
		ToolsFun.GetInstance().SetItemCount(1, ToolsFun.GetInstance().GetItemCount(1) + 3);
		ToolsFun.GetInstance().SetItemCount(2, ToolsFun.GetInstance().GetItemCount(2) + 3);
		ToolsFun.GetInstance().SavePlayerData();
		this.SetBYButtonState();
		this.Close();
	}

	public void Close()
	{
		// Sets the tab index directly rather than through TabelButtonClick, so tab 0 is shown
		// again even when it was already current. It also hides the detail view.
		this.m_curTabel = 0;
		this.SetCurPanelVisible(0, true);
		this.SetCurPanelVisible(1, false);
		this.SetCurPanelVisible(2, false);
		this.m_byxqObj.SetActive(false);
	}

	public void ShowXq()
	{
		this.m_xiangQ.SetActive(true);
	}

	public void ClosetX1()
	{
		this.m_xiangQ.SetActive(false);
	}
}
