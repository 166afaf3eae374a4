/*
 * Plays the gameplay scene through the command lines that a player's clicks and triggers produce.
 * Results are checked in saved prefs, scene objects and controller fields. StartLevel saves the
 * level and first-play flag, loads the scene and, unless told not to, presses restart and waits a
 * second, so a test begins with a live player. Collect, DieInHole, Dismiss and Enemy build on Run
 * and Press to pick up muffins, lose every life, close a popup and wait for a spawned enemy.
 * Within a test, later steps rely on what earlier ones saved, such as muffin totals and unlocks,
 * because only the base constructor resets state.
 */
using System.Linq;
using com.csharp.message;
using UnityEngine;
using Xunit;

public class GamePlayTests : EngineTest
{
	private static GamePlayController Gc
	{
		get { return GamePlayController.Instance; }
	}

	private static PlayerController Pc
	{
		get { return Gc.playerController; }
	}

	private static PlayerType.CharacterType Character
	{
		get { return Pc.CurrentPlayerCharacterType; }
	}

	private static int SavedCSPM(string key)
	{
		return PrefsWriter.GetValueCSPM(key, 0);
	}

	/// <summary>
	/// Gives null when no popup is open, so tests can assert that nothing is showing; otherwise it
	/// gives the open window's message text.
	/// </summary>
	private static string Shown
	{
		get { return Gc.popUpSystem.IsShowingMessage ? Gc.popUpSystem.WindowCurrentlyShowing.message.text : null; }
	}

	/// <summary>
	/// The prefs are written before Load so the new scene reads this level and flag. With play
	/// false the test stays on the first screen: the perk menu or, on a first play of level 2, the
	/// tutorial.
	/// </summary>
	private static void StartLevel(int level, bool firstPlay = false, bool play = true)
	{
		PlayerPrefs.SetInt("LevelToLoad", level);
		PrefsWriter.SetValueCS("noob at device", firstPlay);
		Load("GamePlay");
		if (play)
		{
			Press("ButtonRestart");
			Run("wait 1");
		}
	}

	private static void Press(string button)
	{
		Run(button + " OnMouseUpAsButton");
	}

	/// <summary>
	/// Each pass looks up an active muffin again, since collecting one brings up the next; First
	/// throws if none is active.
	/// </summary>
	private static void Collect(int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			Run(EngineLoop.SceneObjects.First(go => go.name.StartsWith("Muffin_") && go.activeInHierarchy).name + " OnTriggerEnter Player(Clone)");
		}
	}

	/// <summary>
	/// Presses the open window's positive button, then waits half a second before the next step.
	/// </summary>
	private static void Dismiss()
	{
		Press(Gc.popUpSystem.WindowCurrentlyShowing.buttonPositive.name);
		Run("wait 0.5");
	}

	/// <summary>
	/// Sends one hole trigger per life, MaxLives in all, so the run ends with the player dead and
	/// its results saved.
	/// </summary>
	private static void DieInHole()
	{
		for (int i = 0; i < PlayerController.MaxLives; i++)
		{
			Run("Hole OnTriggerEnter Player(Clone)");
		}
	}

	/// <summary>
	/// Waits in half-second steps until an enemy has spawned, then returns the first active one.
	/// </summary>
	private static EnemyModel Enemy()
	{
		while (Instantiator.Instance.activeEnemies.Count == 0)
		{
			Run("wait 0.5");
		}
		return Instantiator.Instance.activeEnemies[0];
	}

	/// <summary>
	/// PlayerMode 1 and PERK_1 are saved before the load. The test expects the hard layout, the
	/// perk menu, no player until restart and the first four characters of UNLOCK_ORDER unlocked.
	/// After restart it expects the player on a spawn point, one active muffin, and level state 0
	/// sent through MUtils.
	/// </summary>
	[Fact]
	public void StartALevel()
	{
		PrefsWriter.SetValueCS("PlayerMode", 1);
		PrefsWriter.SetValueCSPM("PERK_1", 1);
		StartLevel(3, play: false);
		Assert.True(Active("HardLayout"));
		Assert.Null(Obj("EasyLayout"));
		Assert.Null(Obj("PlayerRadarDot"));
		Assert.True(Active("PerkSelectionMenu"));
		Assert.False(Active("Player(Clone)"));
		Assert.Equal(GConst.UNLOCK_ORDER.Take(4), Pc.unlockedCharacters);
		Assert.True(Pc.perks[1]);
		Press("ButtonRestart");
		Run("wait 1");
		Assert.False(Active("PerkSelectionMenu"));
		Assert.True(Active("Player(Clone)"));
		Assert.Contains(Pc.transform.position, Gc.playerSpawnPositions.Select(t => t.position));
		Assert.Single(EngineLoop.SceneObjects, go => go.name.StartsWith("Muffin_") && go.activeInHierarchy);
		Assert.Contains("setLevelState 0 level3", MUtils.Calls);
	}

	/// <summary>
	/// The tutorial appears only on a first play of level 2 with few saved muffins. A later play,
	/// level 3, or 90 saved muffins each lead to the perk menu instead.
	/// </summary>
	[Fact]
	public void TutorialModeOnlyOnTheFirstPlayOfLevelTwo()
	{
		StartLevel(2, firstPlay: true, play: false);
		Assert.True(Active("TutorialGUI"));
		Assert.True(Active("RopeOverPit"));
		Assert.True(Active("Player(Clone)"));
		Assert.False(Active("PerkSelectionMenu"));
		StartLevel(2, play: false);
		Assert.Null(Obj("TutorialGUI"));
		Assert.False(Active("RopeOverPit"));
		Assert.True(Active("PerkSelectionMenu"));
		StartLevel(3, firstPlay: true, play: false);
		Assert.Null(Obj("TutorialGUI"));
		Assert.True(Active("PerkSelectionMenu"));
		PrefsWriter.SetValueCSPM("MuffinCount", 90);
		StartLevel(2, firstPlay: true, play: false);
		Assert.Null(Obj("TutorialGUI"));
		Assert.True(Active("PerkSelectionMenu"));
	}

	/// <summary>
	/// Starting from 8 saved muffins, the first pickup shows 1 for this run, scores 30, sets
	/// SongBing to 0 and grants one skill refresh. The second pickup makes 10, which unlocks the
	/// Viking, switches the character away from the Knight and opens its popup. Dying then saves XP
	/// 60 (2 × 30) and MuffinCount 10 (8 + 2).
	/// </summary>
	[Fact]
	public void CollectMuffins()
	{
		PrefsWriter.SetValueCSPM("MuffinCount", 8);
		PlayerPrefs.SetInt("SongBing", 1);
		StartLevel(3);
		Collect();
		Assert.Equal("1", Text("MuffinCount"));
		Assert.Equal(30, Instantiator.Instance.lastScore);
		Assert.Equal(PlayerType.CharacterType.Knight, Character);
		Assert.Equal(0, PlayerPrefs.GetInt("SongBing"));
		Assert.Equal(1, Pc.skillRefreshes);
		Assert.False(PrefsWriter.GetValueCSPM("CharacterUnlockedViking", false));
		Collect();
		Assert.Equal("2", Text("MuffinCount"));
		Assert.NotEqual(PlayerType.CharacterType.Knight, Character);
		Assert.True(PrefsWriter.GetValueCSPM("CharacterUnlockedViking", false));
		Assert.True(ToolsFun.GetInstance().GetPlayerUnLock(PlayerType.CharacterType.Viking));
		Assert.Contains(PlayerType.CharacterType.Viking, Pc.unlockedCharacters);
		Assert.True(Active("PopupWithThumbAndDescription"));
		Assert.Equal(T("CHARACTER_NAME_4") + " " + T("UNLOCKED"), Text("PopupWithThumbAndDescriptionOkText"));
		Assert.Equal(T("CHARACTER_DESCRIPTION_4"), Shown);
		DieInHole();
		Assert.Equal(60, SavedCSPM("XP"));
		Assert.Equal(10, SavedCSPM("MuffinCount"));
	}

	/// <summary>
	/// Starting from 8 saved, 14 pickups (22 in all) unlock the Wizard but not the Castle, and the
	/// 15th (23) unlocks it and reports level state 1. Clearing the flag and taking a 24th leaves
	/// it off, so the unlock fires only at its exact count.
	/// </summary>
	[Fact]
	public void UnlocksHappenAtTheExactCount()
	{
		PrefsWriter.SetValueCSPM("MuffinCount", 8);
		StartLevel(3);
		Collect(14);
		Assert.True(PrefsWriter.GetValueCSPM("CharacterUnlockedWizard", false));
		Assert.False(PrefsWriter.GetValueCSPM("LevelUnlockedCastle", false));
		Collect();
		Assert.True(PrefsWriter.GetValueCSPM("LevelUnlockedCastle", false));
		Assert.Contains("setLevelState 1 level3", MUtils.Calls);
		PrefsWriter.SetValueCSPM("LevelUnlockedCastle", false);
		Collect();
		Assert.False(PrefsWriter.GetValueCSPM("LevelUnlockedCastle", false));
		PrefsWriter.SetValueCSPM("LevelUnlockedCastle", true);
		// With TanChuangState 1 and the Castle already unlocked, the UnLockGame window waits for
		// the run's 15th pickup, and SongBing is then 15.
		MUtils.TanChuangState = 1;
		StartLevel(3);
		Collect(14);
		Assert.False(Active("UnLockGame"));
		Collect();
		Assert.True(Active("UnLockGame"));
		Assert.Equal(15, PlayerPrefs.GetInt("SongBing"));
		// At 59 saved, one pickup makes 60 and saves the Bull unlock, yet the Bull is not added to
		// the selectable characters.
		PrefsWriter.SetValueCSPM("MuffinCount", 59);
		StartLevel(3);
		Collect();
		Assert.True(PrefsWriter.GetValueCSPM("CharacterUnlockedBull", false));
		Assert.DoesNotContain(PlayerType.CharacterType.Bull, Pc.unlockedCharacters);
	}

	/// <summary>
	/// A weapon hit deactivates the enemy, drops it from the active list and scores its XPPoints.
	/// An enemy that falls in the hole stays active, in rage mode. Dying then saves XP equal to the
	/// single kill's points.
	/// </summary>
	[Fact]
	public void FightEnemies()
	{
		StartLevel(3);
		EnemyModel enemy = Enemy();
		Run(enemy.name + " OnTriggerEnter Weapon");
		Assert.False(enemy.gameObject.activeSelf);
		Assert.DoesNotContain(enemy, Instantiator.Instance.activeEnemies);
		Assert.Equal(enemy.XPPoints, Instantiator.Instance.lastScore);
		Assert.Equal(1, GamePlayController.Handler.KillCount);
		Assert.Equal(1, Pc.CurrentPlayerType.STATS_KILL_COUNT);
		EnemyModel fallen = Enemy();
		Run("Hole OnTriggerEnter " + fallen.name);
		Assert.True(fallen.gameObject.activeSelf);
		Assert.True(fallen.IsInRageMode);
		DieInHole();
		Assert.Equal(enemy.XPPoints, SavedCSPM("XP"));
	}

	/// <summary>
	/// A banana stuns once and shows one star effect. The first enemy contact leaves 2 lives and 2
	/// s of red edges. An immediate second contact costs nothing, and two more hits 1.1 s apart
	/// kill the player.
	/// </summary>
	[Fact]
	public void GetHurtAndDie()
	{
		StartLevel(3);
		Collect(2);
		Run("Banana OnTriggerEnter Player(Clone)");
		Assert.Equal(1, Pc.stuns);
		Assert.Equal(1, Instantiator.Instance.starsHitEffects);
		string enemy = Enemy().name;
		Run("Player(Clone) OnTriggerEnter " + enemy);
		Assert.Equal(2, Pc.lives);
		Assert.Equal(2f, Pc.edgesRedTime);
		Run("Player(Clone) OnTriggerEnter " + enemy);
		Assert.Equal(2, Pc.lives);
		Run("wait 1.1");
		Run("Player(Clone) OnTriggerEnter " + enemy);
		Run("wait 1.1");
		Run("Player(Clone) OnTriggerEnter " + enemy);
		Assert.False(Pc.Alive);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerDiedTimes"));
		// HighScore3 is the run's 2 muffins, which the popup shows. A second run with the same 2
		// muffins opens no popup and keeps 2.
		Assert.Equal(2, SavedCSPM("HighScore3"));
		Assert.Contains("setLevelState 2 level3", MUtils.Calls);
		Assert.True(Active("PerkSelectionMenu"));
		Assert.True(Active("PopupHighScore"));
		Assert.Equal("2", Shown);
		Dismiss();
		Press("ButtonRestart");
		Run("wait 1");
		Collect(2);
		DieInHole();
		Assert.Equal(2, SavedCSPM("HighScore3"));
		Assert.False(Gc.popUpSystem.IsShowingMessage);
	}

	/// <summary>
	/// Pause stops time and the music, and restart brings time scale back to 1. Leaving for the
	/// menu saves PERK_0 as 0 and ZoomValue_3 as 0.5.
	/// </summary>
	[Fact]
	public void PauseAndLeave()
	{
		StartLevel(3);
		Press("ButtonPause");
		Assert.True(Active("PauseMenu"));
		Assert.False(Active("GamePlayGUI"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Gc.musicManager.gamePlayAudioSource.isPlaying);
		Press("ButtonRestart");
		Run("wait 1");
		Assert.False(Active("PauseMenu"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("Player(Clone)"));
		Press("ButtonUpgradeMenu");
		Assert.True(Active("CharacterUpgradeMenu"));
		Press("ButtonBackToMenu");
		Assert.True(Active("LevelSelect"));
		Assert.Equal(0, PrefsWriter.GetValueCSPM("PERK_0", -1));
		Assert.Equal(0.5f, PrefsWriter.GetValueCSPM("ZoomValue_3", 0f));
		StartLevel(3);
		// Quit-yes does nothing while the game is not paused. After a pause it leads to the main
		// menu, with its level select closed.
		Press("ButtonQuitYes");
		Assert.Null(Obj("MainMenuView"));
		Press("ButtonPause");
		Press("ButtonQuitYes");
		Assert.NotNull(Obj("MainMenuView"));
		Assert.False(Active("LevelSelect"));
		// On the level 2 tutorial, ten pickups offer the next level, and accepting loads level 3
		// with 300 XP saved. The next-level button then keeps level 3. After 15 pickups with
		// TanChuangState 1 and every popup closed, the same button moves to level 4 and saves it.
		StartLevel(2, firstPlay: true, play: false);
		Run("wait 1.2");
		Dismiss();
		Run("wait 4");
		Collect(10);
		Press("PopupWithThumbAndConfirmButtonsYes");
		Assert.Equal(3, Gc.LEVEL_ACTUALLY_LOADED);
		Assert.Equal(300, SavedCSPM("XP"));
		Press("ButtonNextLevel");
		Assert.Equal(3, Gc.LEVEL_ACTUALLY_LOADED);
		MUtils.TanChuangState = 1;
		Press("ButtonRestart");
		Run("wait 1");
		Collect(15);
		while (Gc.popUpSystem.IsShowingMessage)
		{
			Dismiss();
		}
		Press("ButtonNextLevel");
		Assert.Equal(4, Gc.LEVEL_ACTUALLY_LOADED);
		Assert.Equal(4, PlayerPrefs.GetInt("LevelToLoad"));
	}

	/// <summary>
	/// Starting from 9 saved, 41 pickups make 50 and queue several popups. Each of the four presses
	/// only moves to another message: nothing pauses, opens or leaves, the count stays 41, and a
	/// popup is still open after all four.
	/// </summary>
	[Fact]
	public void AButtonPressOnlyClosesAnOpenPopup()
	{
		PrefsWriter.SetValueCSPM("MuffinCount", 9);
		StartLevel(3);
		Collect(41);
		foreach (string button in new[] { "ButtonPause", "ButtonRestart", "ButtonBackToMenu", "ButtonUpgradeMenu" })
		{
			string shown = Shown;
			Press(button);
			Run("wait 0.5");
			Assert.NotEqual(shown, Shown);
		}
		Assert.True(Gc.popUpSystem.IsShowingMessage);
		Assert.False(Active("PauseMenu"));
		Assert.False(Active("CharacterUpgradeMenu"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("41", Text("MuffinCount"));
		Assert.Null(Obj("MainMenuView"));
	}

	/// <summary>
	/// The perk halves enemy speed, shows the speed trail and hides its button, and the music pitch
	/// is near 0.5 a second later. At 5.5 s everything is back and the button returns. Dying during
	/// a perk resets speed and trail. After restart, a new perk still holds 0.5 four seconds on, so
	/// it lasts between 4 and 5.5 s.
	/// </summary>
	[Fact]
	public void PerkSlowdown()
	{
		StartLevel(3);
		EnemyModel enemy = Enemy();
		Press("ButtonPerk");
		Assert.Equal(0.5f, enemy.AnimationSpeed);
		Assert.True(Pc.speedTrail);
		Assert.False(Active("ButtonPerk"));
		Run("wait 1");
		Assert.Equal(0.5f, Gc.musicManager.gamePlayAudioSource.pitch, 1);
		Run("wait 4.5");
		Assert.Equal(1f, enemy.AnimationSpeed);
		Assert.False(Pc.speedTrail);
		Assert.True(Active("ButtonPerk"));
		Assert.Equal(1f, Gc.musicManager.gamePlayAudioSource.pitch, 1);
		Press("ButtonPerk");
		DieInHole();
		Assert.Equal(1f, Gc.globalEnemyAnimationSpeed);
		Assert.False(Pc.speedTrail);
		Press("ButtonRestart");
		Assert.True(Active("ButtonPerk"));
		Run("wait 2");
		Press("ButtonPerk");
		Run("wait 4");
		Assert.Equal(0.5f, Gc.globalEnemyAnimationSpeed);
	}

	/// <summary>
	/// Starting from 9 saved, each of 20 presses switches to a different character. In the upgrade
	/// menu the locked Viking shows its locked thumb and no star, and the Knight shows one full
	/// star out of its stars.
	/// </summary>
	[Fact]
	public void ChangeCharacter()
	{
		PrefsWriter.SetValueCSPM("MuffinCount", 9);
		StartLevel(3);
		Press("ButtonChangeRole");
		Assert.True(Pc.AudioSource.isPlaying);
		for (int i = 0; i < 20; i++)
		{
			PlayerType.CharacterType before = Character;
			Press("ButtonChangeRole");
			Assert.NotEqual(before, Character);
		}
		PlayerType.CharacterType picked = Character;
		Press("ButtonUpgradeMenu");
		Assert.Equal("ThumbLocked", Obj("VikingThumb").GetComponent<Renderer>().sharedMaterial.name);
		Assert.False(Active("VikingStar1"));
		Assert.Equal("StarFull", Obj("KnightStar1").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("StarEmpty", Obj("KnightStar2").GetComponent<Renderer>().sharedMaterial.name);
		PlayerType.CharacterType other = GConst.UNLOCK_ORDER.Take(4).First(t => t != picked && t != PlayerType.CharacterType.Knight);
		// Picking another unlocked character and then the locked Viking keeps the first pick, so a
		// locked button changes nothing. Picking the Knight also closes ItemTutor1 and saves guide
		// item state 0.
		Press("ButtonUpgrade" + other);
		Press("ButtonUpgradeViking");
		Assert.Equal(picked, Character);
		Run("GamePlayController ShowItemTutor1");
		Assert.True(Obj("ItemTutor1").activeSelf);
		Press("ButtonUpgradeKnight");
		Assert.Equal(PlayerType.CharacterType.Knight, Character);
		Assert.False(Obj("ItemTutor1").activeSelf);
		Assert.Equal(0, ToolsFun.GetInstance().GetGuideItemState(0));
		Press("ButtonUpgrade" + other);
		Assert.Equal(other, Character);

		Press("ButtonRestart");
		Run("wait 1");
		// ChangeWeapon 18 makes the player the Bull. While that lasts, a change press only moves
		// its PreviousPlayerCharacterType, and the character stays Bull.
		Run("Player(Clone) ChangeWeapon 18");
		Bull bull = (Bull)Pc.CurrentPlayerType;
		for (int i = 0; i < 10; i++)
		{
			PlayerType.CharacterType held = bull.PreviousPlayerCharacterType;
			Press("ButtonChangeRole");
			Assert.NotEqual(held, bull.PreviousPlayerCharacterType);
			Assert.Equal(PlayerType.CharacterType.Bull, Character);
		}
		// Seven seconds on, one pickup brings the total to 10 and unlocks the Viking, which the
		// next change press picks. The menu then shows its colour thumb and a star. Choosing the
		// Viking after the Knight adds exactly one one-shot sound object.
		Run("wait 7");
		Collect();
		Press("ButtonChangeRole");
		Assert.Equal(PlayerType.CharacterType.Viking, Character);
		Dismiss();
		Press("ButtonUpgradeMenu");
		Assert.Equal("Character", Obj("VikingThumb").GetComponent<Renderer>().sharedMaterial.name);
		Assert.True(Active("VikingStar1"));
		Press("ButtonUpgradeKnight");
		int sounds = EngineLoop.SceneObjects.Count(go => go.name == "Custom One shot audio");
		Press("ButtonUpgradeViking");
		Assert.Equal(PlayerType.CharacterType.Viking, Character);
		Assert.Equal(sounds + 1, EngineLoop.SceneObjects.Count(go => go.name == "Custom One shot audio"));
	}

	/// <summary>
	/// Killing Diablo on level 10 after one pickup raises the stored prestige to 1 and saves
	/// ceil(30 × the lava multiplier) XP. Two popups lead to prestige select with King hidden.
	/// Choosing Prince sets PlayerMode 1, unlocks the Knight and opens level select.
	/// </summary>
	[Fact]
	public void FinishTheStory()
	{
		StartLevel(10);
		Collect();
		Run("Diablo Die");
		Assert.Equal(1, PrefsWriter.GetValueCS("PrestigeMode", 0));
		Assert.Equal(Mathf.CeilToInt(30 * GConst.levelInfo[GConst.Level.Level_Lava].difficultyXPMultiplier), SavedCSPM("XP"));
		Assert.True(Active("PopupWithThumbAndDescription"));
		Assert.Equal("Thumb_Prestige_Prince", Obj("PopupWithThumbAndDescriptionImage").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal(T("STORY_END_TEXT") + "\n\n" + string.Format(T("STORY_END_NEXT_RANK"), "Prince"), Shown);
		Assert.Equal("Prince " + T("MODE") + " " + T("UNLOCKED"), Text("PopupWithThumbAndDescriptionOkText"));
		Dismiss();
		Assert.Equal(string.Format(T("STORY_END_UNLOCK_BEANSTALK"), "Prince"), Shown);
		Dismiss();
		Assert.True(Active("PrestigeModeSelect"));
		Assert.False(Active("ButtonPrestigeKing"));
		Press("ButtonPrestigePrince");
		Assert.Equal(1, PrefsWriter.GetValueCS("PlayerMode", 0));
		Assert.True(PrefsWriter.GetValueCSPM("CharacterUnlockedKnight", false));
		Assert.True(Active("LevelSelect"));
	}

	/// <summary>
	/// With stored prestige 2 above PlayerMode 1, Diablo's death changes nothing: no XP, no muffins
	/// and no popup. With stored prestige 1 and XP 100, the save adds ceil(30 × lava multiplier)
	/// and ceil(30 × PRESTIGE_MODE_MULTIPLIER[0] − 30) and raises prestige to 2. At prestige 4 in
	/// mode 4 it stays 4 and shows the final-rank text.
	/// </summary>
	[Fact]
	public void TheStoryEndCountsOnlyAtOrAboveTheStoredRank()
	{
		PrefsWriter.SetValueCS("PrestigeMode", 2);
		PrefsWriter.SetValueCS("PlayerMode", 1);
		StartLevel(10);
		Collect();
		Run("Diablo Die");
		Assert.Equal(2, PrefsWriter.GetValueCS("PrestigeMode", 0));
		Assert.Equal(0, SavedCSPM("XP"));
		Assert.Equal(0, SavedCSPM("MuffinCount"));
		Assert.False(Gc.popUpSystem.IsShowingMessage);
		PrefsWriter.SetValueCS("PrestigeMode", 1);
		PrefsWriter.SetValueCSPM("XP", 100);
		StartLevel(10);
		Collect();
		Run("Diablo Die");
		float multiplier = GConst.levelInfo[GConst.Level.Level_Lava].difficultyXPMultiplier;
		Assert.Equal(100 + Mathf.CeilToInt(30 * multiplier) + Mathf.CeilToInt(30 * GConst.PRESTIGE_MODE_MULTIPLIER[0] - 30), SavedCSPM("XP"));
		Assert.Equal(2, PrefsWriter.GetValueCS("PrestigeMode", 0));
		PrefsWriter.SetValueCS("PrestigeMode", 4);
		PrefsWriter.SetValueCS("PlayerMode", 4);
		StartLevel(10);
		Run("Diablo Die");
		Assert.Equal(4, PrefsWriter.GetValueCS("PrestigeMode", 0));
		Assert.Equal(T("STORY_END_TEXT") + "\n\n" + T("STORY_END_FINAL_RANK"), Shown);
	}

	/// <summary>
	/// On level 6, a portal moves the player to the other portal, puts every portal on cooldown and
	/// turns on god mode. On level 7, by 1.6 s Santa is coming and no muffin is out. The chimney
	/// sends the player to the teleport point, and the door opens and slams 1.1 s later. After a
	/// pickup the chimney hides until the gift rides on the player.
	/// </summary>
	[Fact]
	public void LevelFeatures()
	{
		StartLevel(6);
		Run("Portal0 OnTriggerEnter Player(Clone)");
		Assert.Equal(Obj("Portal1").transform.position, Pc.transform.position);
		Assert.All(Gc.Portals, portal => Assert.True(portal.CoolingDown));
		Assert.True(Pc.godMode);

		StartLevel(7, play: false);
		Press("ButtonRestart");
		Run("wait 1.6");
		Assert.True(Active("SantaIsComing"));
		Assert.DoesNotContain(EngineLoop.SceneObjects, go => go.name.StartsWith("Muffin_") && go.activeInHierarchy);
		Run("wait 2");
		Run("Chimney OnTriggerEnter Player(Clone)");
		Assert.Equal(Gc.PlayerTeleportPoint.transform.position, Pc.transform.position);
		Assert.True(Gc.DoorAnimation.isPlaying);
		Run("wait 1.1");
		Assert.Contains(EngineLoop.SceneObjects, go => go.GetComponent<AudioSource>() != null && go.GetComponent<AudioSource>().clip == Gc.SoundDoorSlam);
		Collect();
		Assert.False(Active("Chimney"));
		Run("SantaGift OnTriggerEnter Player(Clone)");
		SantaGiftScript gift = Obj("SantaGift").GetComponent<SantaGiftScript>();
		Assert.Same(Pc, gift.Carrier);
		Assert.Same(Pc.transform, gift.transform.parent);
		Assert.True(Pc.santaSack);
		Assert.True(Active("Chimney"));

		// Level 8 shows Dracula once after five pickups. On level 10, Diablo counts one muffin and
		// one laugh after a pickup and an enemy touch. Level 12 resets its modules once after one
		// pickup.
		StartLevel(8);
		Collect(5);
		Assert.Equal(1, Gc.Dracula.timesShown);

		StartLevel(10);
		Collect();
		Run("Player(Clone) OnTriggerEnter " + Enemy().name);
		Assert.Equal(1, Gc.Diablo.muffinsPicked);
		Assert.Equal(1, Gc.Diablo.laughs);

		StartLevel(12);
		Collect();
		Assert.Equal(1, Gc.LevelModuleController.resets);
	}

	/// <summary>
	/// XP starts at 990, so this short run ends with a level-up and one point. Messages come in
	/// order: the opening one with the lady's voice, then the angry creature with TutorialImage1
	/// when an enemy falls in, and ten in a row after two pickups. Next come the creatures after
	/// four kills, then on death the point, the high score 2, the next stage, the upgrade menu, and
	/// the unspent points, which hold restart back once.
	/// </summary>
	[Fact]
	public void TutorialMessages()
	{
		PrefsWriter.SetValueCSPM("XP", 990);
		StartLevel(2, firstPlay: true, play: false);
		Run("wait 1.2");
		Assert.Equal(T("TUTORIAL_GO_GET_MY_MUFFINS_BACK"), Shown);
		Assert.True(PrefsWriter.GetValueCS("TutMsgShown0", false));
		Assert.True(Gc.oldLadyAudioSource.isPlaying);
		Dismiss();
		Assert.False(Active("PopupSimple"));
		Assert.False(Gc.oldLadyAudioSource.isPlaying);
		Assert.True(Obj("ItemTutor1").activeSelf);
		Run("Hole OnTriggerEnter " + Enemy().name);
		Assert.Equal(T("TUTORIAL_ANGRY_CREATURE"), Shown);
		Assert.Equal("TutorialImage1", Obj("PopupTutorialWithImageImage").GetComponent<Renderer>().material.mainTexture.name);
		Dismiss();
		DieInHole();
		Press("ButtonRestart");
		Run("wait 2");
		Collect(2);
		Assert.Equal(T("TUTORIAL_PICK_10_MUFFINS_IN_A_ROW"), Shown);
		Dismiss();
		for (int kills = 0; kills < 4; kills++)
		{
			Run(Enemy().name + " OnTriggerEnter Weapon");
		}
		Assert.Equal(T("TUTORIAL_DONT_MIND_THOSE_CREATURES"), Shown);
		Dismiss();
		DieInHole();
		Assert.Equal(1, PrefsWriter.GetValueCS("L.U.P.", 0));
		Assert.Equal(T("TUTORIAL_LEVEL_UP_GET_ONE_POINT"), Shown);
		Dismiss();
		Assert.Equal("2", Shown);
		Dismiss();
		Assert.Equal(T("TUTORIAL_NEXT_STAGE_CHARACTER_LEVEL"), Shown);
		Dismiss();
		Press("ButtonUpgradeMenu");
		Assert.Equal(T("TUTORIAL_MAKE_CHARACTERS_STRONGER"), Shown);
		Dismiss();
		Press("ButtonRestart");
		Assert.Equal(T("TUTORIAL_UNSPENT_CHARACTER_POINTS"), Shown);
		Assert.False(Active("Player(Clone)"));
		Dismiss();
		Press("ButtonRestart");
		Assert.True(Active("Player(Clone)"));
		// With TutMsgShown0 saved, a new first play of level 2 shows no message.
		StartLevel(2, firstPlay: true, play: false);
		Run("wait 1.2");
		Assert.Null(Shown);
	}
}
