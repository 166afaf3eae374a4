using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseMenuController : MonoBehaviour
{
	public GameObject pauseMenu;

	public GameObject perkSelectionMenu;

	public GameObject characterUpgradeMenu;

	public Camera pauseCamera;

	public Camera scrollListCamera;

	public Behaviour mainCameraGrayscaleEffect;

	public CustomText currentScore;

	public CustomText scorePlayerRed;

	public CustomText playerLevelText;

	public CustomText xpText;

	public Vector3 PlayerLevelTextPositionInSinglePlayer;

	public ItemList<CharacterCard> characterUpgradeMenus = new ItemList<CharacterCard>();

	public int xpPerLevelStep = 500;

	private bool[] perks = new bool[6];

	private PrefsKeeper prefsKeeper = new PrefsKeeper();

	private void Awake()
	{
		for (int i = 0; i < this.perks.Length; i++)
		{
			this.perks[i] = this.prefsKeeper.GetValueCSPM("PERK_" + i, 0) == 1;
		}
	}

	/// <summary>
	/// Adds the run's muffins to the stored total and keeps the level's high score; true when the
	/// run beat it.
	/// </summary>
	public bool MuffinCountSet(int muffins)
	{
		this.prefsKeeper.MuffinCount += muffins;
		this.currentScore.SetText(muffins.ToString());
		if (muffins > this.prefsKeeper.LevelHighScore)
		{
			this.prefsKeeper.LevelHighScore = muffins;
			return true;
		}
		return false;
	}

	public void XpSet(int xp)
	{
		this.UpdatePointsAndStuff(this.prefsKeeper.PlayerLevel, this.prefsKeeper.XP + xp);
	}

	/// <summary>
	/// Stores the XP total and the player level it reaches; each level gained gives one level-up
	/// point. Level n needs xpPerLevelStep * n * (n + 1) XP.
	/// </summary>
	public void UpdatePointsAndStuff(int lvl, int xp)
	{
		int newLevel = lvl;
		while (xp >= this.xpPerLevelStep * (newLevel + 1) * (newLevel + 2))
		{
			newLevel++;
		}
		this.prefsKeeper.XP = xp;
		this.prefsKeeper.PlayerLevel = newLevel;
		this.xpText.SetText(xp.ToString());
		this.playerLevelText.SetText((newLevel + 1).ToString());
		if (newLevel > lvl)
		{
			this.prefsKeeper.LevelUpPoints += newLevel - lvl;
			SinglePlayer singlePlayer = GamePlayController.Handler as SinglePlayer;
			if (singlePlayer)
			{
				singlePlayer.CheckAndShowTutorialMessage(5);
			}
		}
		GamePlayController.Handler.OnFinishedUpdatingXPBar(this, newLevel + 1);
	}

	/// <summary>
	/// Banks the XP and muffins of a run that is still going, as when leaving for another level.
	/// </summary>
	public void SaveCurrentXpandHighscore()
	{
		if (GamePlayController.Instance.playerController.Alive)
		{
			this.XpSet(GamePlayController.Handler.XpGathered);
			this.MuffinCountSet(GamePlayController.Handler.MuffinsGathered);
		}
	}

	public void WritePerksToPrefs()
	{
		for (int i = 0; i < this.perks.Length; i++)
		{
			this.prefsKeeper.SetValueCSPM("PERK_" + i, this.perks[i] ? 1 : 0);
		}
	}

	/// <summary>
	/// The perk slots open: none before the stored muffins reach the PerkSlots card's requirement,
	/// then one more than that card's level.
	/// </summary>
	public int PerksUnlocked()
	{
		CharacterCard perkSlots = this.characterUpgradeMenus[(int)PlayerType.CharacterType.PerkSlots];
		if (this.prefsKeeper.MuffinCount < perkSlots.muffinsRequiredToUnlock)
		{
			return 0;
		}
		return perkSlots.CurrentLevel + 1;
	}

	public void ShowPerkSelectionMenu()
	{
		this.perkSelectionMenu.SetActive(true);
	}

	public void HidePerkSelectionMenu()
	{
		this.perkSelectionMenu.SetActive(false);
	}

	public void ShowPauseMenu(bool show)
	{
		this.pauseMenu.SetActive(show);
	}

	public void ShowCharacterUpgradeMenu(bool show)
	{
		this.characterUpgradeMenu.SetActive(show);
		if (!show)
		{
			this.scrollListCamera.gameObject.SetActive(false);
		}
	}

	public void SetHadShowItemLayer(bool shown)
	{
		// this build has no item layer whose showing is remembered
	}

	private IEnumerator LvlUpCharactersAnimate()
	{
		foreach (CharacterCard card in this.characterUpgradeMenus.Items)
		{
			if (card.gameObject.activeInHierarchy)
			{
				iTweenExtensions.PunchScale(card.gameObject, Vector3.one * 0.1f, 0.5f, 0f, true);
				yield return null;
			}
		}
	}
}
