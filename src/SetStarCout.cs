/*
 * Shows a character slot's unlock state and star rating, and lets an unlocked slot switch the game
 * to that character. Each time the slot is enabled it reads the stored level and the unlock flag,
 * then SetStarsAndMaterial picks the thumbnail material and the star count. The upgrade button's
 * click handler is subscribed in Start and OnEnable; it switches the active role, with a guide
 * step that can run first or block the switch.
 */
using System;
using UnityEngine;

public class SetStarCout : MonoBehaviour
{
	private enum CharacterStatus
	{
		Locked,
		Unlocked
	}

	public Renderer star1;

	public Renderer star2;

	public Renderer star3;

	public Button buttonUpgrade;

	public Material starFullMaterial;

	public Material starEmptyMaterial;

	public Material thumbLockedMaterial;

	public Material characterMaterial;

	public GameObject m_dianmingGuide;

	private CharacterStatus characterStatus;

	public int requiredPlayerLevelToUnlock = 1;

	protected int currentLevel;

	private int maxLevel;

	public PlayerType.CharacterType playerType;

	public Renderer thumbImageZoomedOut;

	public int muffinsRequiredToUnlock;

	public int CurrentLevel
	{
		get
		{
			return this.currentLevel;
		}
	}

	/// <summary>
	/// Accepts 0 to 3: 0 hides all three stars, and 1 to 3 fill that many stars from star1 upward
	/// while the rest show empty. Above 3 the stars are shown but keep their previous materials;
	/// below 0 nothing changes.
	/// </summary>
	protected void SetStarsLevel(int starsLevel)
	{
		if (starsLevel > 0)
		{
			this.star1.gameObject.SetActive(true);
			this.star2.gameObject.SetActive(true);
			this.star3.gameObject.SetActive(true);
		}
		switch (starsLevel)
		{
		case 0:
			this.star1.gameObject.SetActive(false);
			this.star2.gameObject.SetActive(false);
			this.star3.gameObject.SetActive(false);
			break;
		case 1:
			this.star1.sharedMaterial = this.starFullMaterial;
			this.star2.sharedMaterial = this.starEmptyMaterial;
			this.star3.sharedMaterial = this.starEmptyMaterial;
			break;
		case 2:
			this.star1.sharedMaterial = this.starFullMaterial;
			this.star2.sharedMaterial = this.starFullMaterial;
			this.star3.sharedMaterial = this.starEmptyMaterial;
			break;
		case 3:
			this.star1.sharedMaterial = this.starFullMaterial;
			this.star2.sharedMaterial = this.starFullMaterial;
			this.star3.sharedMaterial = this.starFullMaterial;
			break;
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
		// Removing before adding keeps the handler subscribed once, since OnEnable repeats the
		// same pair.
		this.buttonUpgrade.clicked -= this.OnButtonUpgradeClicked;
		this.buttonUpgrade.clicked += this.OnButtonUpgradeClicked;
	}

	private void OnEnable()
	{
		// The stored level is keyed by the character type's name and defaults to 0 when nothing is
		// saved.
		this.currentLevel = GamePlayController.Instance.PrefKeeper.GetValueCSPM<int>(this.playerType.ToString(), 0);
		if (ToolsFun.GetInstance().GetPlayerUnLock(this.playerType))
		{
			this.characterStatus = CharacterStatus.Unlocked;
			this.buttonUpgrade.m_enabled = true;
			this.buttonUpgrade.clicked -= this.OnButtonUpgradeClicked;
			this.buttonUpgrade.clicked += this.OnButtonUpgradeClicked;
		}
		else
		{
			this.characterStatus = CharacterStatus.Locked;
		}
		if (this.characterStatus == CharacterStatus.Locked && this.buttonUpgrade != null)
		{
			this.buttonUpgrade.m_enabled = false;
		}
		this.SetStarsAndMaterial();
	}

	protected virtual void SetStarsAndMaterial()
	{
		if (this.characterStatus == CharacterStatus.Locked)
		{
			this.thumbImageZoomedOut.sharedMaterial = this.thumbLockedMaterial;
			this.SetStarsLevel(0);
		}
		else
		{
			this.thumbImageZoomedOut.sharedMaterial = this.characterMaterial;
			// Stars run one above the stored level: level 0 shows one full star, and level 2 shows
			// three.
			this.SetStarsLevel(this.currentLevel + 1);
		}
	}

	protected void OnButtonUpgradeClicked(object sender, EventArgs args)
	{
		if (this.characterStatus == CharacterStatus.Locked)
		{
			return;
		}
		// With a guide object assigned, a click hides it and clears guide item 0 before switching
		// role. Without one, the switch is refused while guide item 0 reads 1.
		if (this.m_dianmingGuide)
		{
			this.m_dianmingGuide.SetActive(false);
			ToolsFun.GetInstance().SetGuideItemState(0, 0);
			ToolsFun.GetInstance().SavePlayerData();
		}
		else
		{
			if (ToolsFun.GetInstance().GetGuideItemState(0) == 1)
			{
				return;
			}
		}
		GamePlayController.Instance.ChangeRoleByType(this.playerType);
	}

	public void showTip()
	{
	}
}
