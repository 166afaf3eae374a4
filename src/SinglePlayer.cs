/*
 * Runs the single-player game mode. It takes gameplay events from the shared controller (gc) and
 * the pool manager (inst) inherited from BaseGameMode and applies them locally: it tallies XP and
 * muffins, respawns muffins and enemies, and swaps the player's character. A muffin pickup goes
 * through OnPlayerTouchedMuffin, which queues the next muffin, picks a new character with
 * GetNewRandomCharacterType, bumps the counters and then calls CheckIfUnlockOccured to unlock
 * levels or characters and queue popups. A death goes through OnPlayerDied, which saves the run,
 * reports achievements and opens the perk menu; RestartLevel starts the next run. Tutorial steps
 * are gated by TutorialMode and by persisted per-message flags checked in
 * CheckAndShowTutorialMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SinglePlayer : BaseGameMode
{
	/// <summary>
	/// XP earned in the current run: 30 per muffin picked up while alive plus each killed enemy's
	/// XPPoints. It is handed to the pause menu when the perk menu opens and feeds the boss-kill XP
	/// total.
	/// </summary>
	private int xpGathered;
	/// <summary>
	/// Muffins picked up in the current run. It drives the tutorial thresholds (2 and 3), the
	/// exact-match level and character unlock checks, and the Dracula appearance on every fifth
	/// muffin.
	/// </summary>
	private int muffinsGathered;
    private float heightReached;
	/// <summary>
	/// Backing field for Instance, assigned in InitializeGamePlayController once the base
	/// controller setup has run.
	/// </summary>
	private static SinglePlayer m_instance;
	/// <summary>
	/// Tutorial enemy kills since the last muffin or death; the fourth kill triggers tutorial
	/// message 1.
	/// </summary>
	private int tutorialEnemyKills;
	/// <summary>
	/// Tutorial deaths in this session; the second death triggers message 4, and message 3 keys off
	/// this count through TutorialPlayerDeadCount.
	/// </summary>
	private int tutorialPlayedDeadCount;
	/// <summary>
	/// Makes the first restart press with unspent level-up points show message 8 instead of
	/// restarting; the second press restarts.
	/// </summary>
	private bool tutorialUnspentPointsShown;
	private bool animateLevelSelectButton;
	/// <summary>
	/// Rope object taken from the level setup. It is visible only in tutorial mode and is hidden
	/// when TutorialMode is set to false.
	/// </summary>
	private GameObject ropeOverPit;
	/// <summary>
	/// Handle of the running slowdown coroutine, kept so that OnPlayerDied can stop it before its
	/// timed restore runs.
	/// </summary>
	private Coroutine changeGameSpeedRoutine;

    /// <summary>
    /// Players registered through OnPlayerHasAwaken and exposed to enemies through EnemyTargets.
    /// </summary>
    List<PlayerController> enemyTargets = new List<PlayerController>();

	#region Public Interface Implementation
	public override int XpGathered
	{
		get { return xpGathered; }
		set
		{
			xpGathered = value;
		}
	}

    /// <summary>
    /// Stops any running GodModeTimer before starting a new 1-second one, so that repeated triggers
    /// restart the timer instead of stacking two timers.
    /// </summary>
    public override void OnGodModeTimer(PlayerController player)
    {
        player.StopCoroutine("GodModeTimer");
        player.StartCoroutine("GodModeTimer", 1f);
    }

    public override void OnEnemyInRageMode(int enemyType, int poolIndex)
    {
		// enemyPools is indexed first by enemy type, then by slot within that type's pool.
		inst.enemyPools[enemyType][poolIndex].IsInRageMode = true;
	}

	public override int MuffinsGathered
	{
		get { return muffinsGathered; }
		set
		{
			muffinsGathered = value;
		}
	}

    public override float HeightReached
    {
        get { return 0; }
        set
        {
         
        }
    }

	public static SinglePlayer Instance
	{
	    get { return m_instance; }
	    set { m_instance = value; }
	}

	/// <summary>
	/// In this mode the count that drives formation changes is simply the run's muffin count.
	/// </summary>
	public override int MuffinsGatheredToChangeFormation
	{
	    get { return muffinsGathered; }
	}

	public bool TutorialMode
	{
	    // True only when the tutorial level is loaded and the first-play flag is set. The setter
	    // writes the "noob at device" pref; setting it to false also calls the device/OS helper
	    // and hides the tutorial rope if one was registered.
	    get { return gc.LEVEL_ACTUALLY_LOADED == (int)GConst.Level.Level_Tutorial && prefsKeeper.FirstTimePlay; }
	    set {
	        prefsKeeper.SetValueCS("noob at device", value);
	        if (!value)
	        {
                ConditionalCompile.GADeviceModelAndOS();
	            if (ropeOverPit)
	            {
	                ropeOverPit.SetActive(false);
	            }
            }
        }
	}

	public bool AnimateLevelSelectButton
	{
	    get { return animateLevelSelectButton; }
	    set { animateLevelSelectButton = value; }
	}

	public int TutorialPlayerDeadCount
	{
	    get { return tutorialPlayedDeadCount; }
	    set { tutorialPlayedDeadCount = value; }
	}

	public int TutorialEnemyKilled
	{
		set
		{
			tutorialEnemyKills = value;
		}
	}
	#endregion

	#region Point Board Handlers
	/// <summary>
	/// Button handler from the tutorial forest-unlock popup. It persists XP, highscore, perks and
	/// camera zoom before loading gameplay with LevelToLoad set to the forest, because the scene
	/// load discards this run's in-memory state.
	/// </summary>
	public void OnVisitLevelForestClicked(object sender, EventArgs args)
	{
        gc.popUpSystem.HidePopUpMessage();
		gc.pauseMenuController.SaveCurrentXpandHighscore();
		PrefsWriter.SetValue<int>("LevelToLoad", (int)GConst.Level.Level_Forest);
		gc.pauseMenuController.WritePerksToPrefs();
	    if (gc.currCamera)
	    {
            // Zoom is stored under a key per loaded level index, e.g. level 3 writes
            // "ZoomValue_3".
            prefsKeeper.SetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
	    }
		ApplicationTools.LoadLevelGamePlay();
	}

    /// <summary>
    /// Builds the end-of-story popup. The thumbnail and analytics label come from the prestige
    /// level before it is incremented: 0 to 3 map to the four named ranks, and any other value uses
    /// the Boy thumbnail.
    /// </summary>
    private void ShowEndGamePopup()
    {
        var sound = ResourceLoader.LoadAudioClip("SFX/EndGame");
        Texture texture2D;
        switch(gc.playerController.PrestigeModeLevel)
        {
            case 0:
                Analytics.logEvent("PRESTIGE", "MODE", "PRINCE");
                texture2D = ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_Prince");
                break;
            case 1:
                Analytics.logEvent("PRESTIGE", "MODE", "KING");
                texture2D = ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_King");
                break;
            case 2:
                Analytics.logEvent("PRESTIGE", "MODE", "DARK LORD");
                texture2D = ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_DarkLord");
                break;
            case 3:
                Analytics.logEvent("PRESTIGE", "MODE", "EMPEROR");
                texture2D = ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_Emperor");
                break;
            default:
                Analytics.logEvent("PRESTIGE", "MODE", "BOY");
                texture2D = ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_Boy");
                break;
        }
        gc.popUpSystem.HidePopUpMessage();

        string unlockMessage, buttonText;
        // At prestige level 4 there is no further rank, so the popup shows the final-rank text
        // with an empty button label. Otherwise the next rank's title fills the message and
        // button, read before SetNextPrestigeMode runs.
        if (gc.playerController.PrestigeModeLevel == 4)
        {
            unlockMessage = Language.Instance.GetText("STORY_END_FINAL_RANK");
            buttonText = string.Empty;
        }
        else
        {
            unlockMessage = string.Format(Language.Instance.GetText("STORY_END_NEXT_RANK"), NextPrestigeModeTitle());
            buttonText = NextPrestigeModeTitle() + " " + Language.Instance.GetText("MODE") + " " + Language.Instance.GetText("UNLOCKED");
        }
        // Advances and persists the prestige level only after the popup texts have been built from
        // the old level.
        SetNextPrestigeMode();

        // Dismissing this popup leads to OnEndMessageDismissed, which either offers the last level
        // or returns to the prestige-mode selection in the main menu.
        gc.popUpSystem.AddCharacterUnlockWithDescriptionMessage(texture2D, -1, null, Language.Instance.GetText("STORY_END_TEXT") + "\n\n" + unlockMessage, buttonText,
            new EventHandler(this.OnEndMessageDismissed), gc.popUpSystem.popupWithThumbAndDescription, sound, true);
        gc.popUpSystem.ShowAllMessages();
        gc.popUpSystem.ShowAllMessages();
    }

    /// <summary>
    /// Increments the controller's prestige level without a bound, but persists it clamped to 0..4:
    /// from 4 the controller holds 5 while "PrestigeMode" stays 4. It then syncs prefs to iCloud
    /// and saves the camera zoom.
    /// </summary>
    private void SetNextPrestigeMode()
    {
        gc.playerController.PrestigeModeLevel++;
        int newPrestigeModeLevel = Mathf.Clamp(gc.playerController.PrestigeModeLevel, 0, 4);
        prefsKeeper.SetValueCS("PrestigeMode", newPrestigeModeLevel);
        iCloudPrefsManager.SetPlayerPrefs();
        if (gc.currCamera)
        {
            prefsKeeper.SetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
        }
    }

	public void OnEndMessageDismissed(object sender, EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage();
        // The last level is the one at index Level_Count - 1. If it is still locked, a message
        // names the current rank and its dismissal goes to the main menu through
        // OnUnlockLastLevelDismissed; otherwise the main menu loads at once.
        if (!prefsKeeper.GetLevelUnlock("LevelUnlocked" + GConst.levelInfo[(GConst.Level)(GConst.Level_Count - 1)].sceneName))
        {
            gc.popUpSystem.AddSimpleMessage(String.Format(Language.Instance.GetText("STORY_END_UNLOCK_BEANSTALK"),
                CurrentPrestigeModeTitle()), OnUnlockLastLevelDismissed, gc.popUpSystem.popupSimple, false);
            gc.popUpSystem.ShowAllMessages();
        }
        else
        {
            ApplicationTools.LoadLevelMainMenuAtPrestigeModeSelect();
        }
	}

    public void OnUnlockLastLevelDismissed(object sender, EventArgs args)
    {
        gc.popUpSystem.HidePopUpMessage();
        ApplicationTools.LoadLevelMainMenuAtPrestigeModeSelect();
    }

    #endregion

    /// <summary>
    /// Same save-then-load sequence as the forest button, but it writes LevelToLoad as the literal
    /// index 4.
    /// </summary>
    public void ToNextLevel()
    {
        gc.popUpSystem.HidePopUpMessage();
        gc.pauseMenuController.SaveCurrentXpandHighscore();
        PrefsWriter.SetValue<int>("LevelToLoad", 4);
        gc.pauseMenuController.WritePerksToPrefs();
        if (gc.currCamera)
        {
            prefsKeeper.SetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
        }
        ApplicationTools.LoadLevelGamePlay();
    }

    /// <summary>
    /// A muffin dropping into the pit is treated as a pickup by the local player, so it still
    /// scores and respawns.
    /// </summary>
    public override void OnMuffinFallThroughHole(MuffinScript muffinScript)
    {
        Debug.Log("a muffin felt into the pit");
        OnPlayerTouchedMuffin(gc.playerController, muffinScript);
    }

    /// <summary>
    /// Started by name from StartSpawningEnemies in tutorial mode. It waits one second and then
    /// always requests tutorial message 0.
    /// </summary>
    IEnumerator ShowDelayedInGameTutorialMessage(int messageNr)
    {
        yield return new WaitForSeconds(1);
        CheckAndShowTutorialMessage(0);
    }

	public override void OnPlayerChangeWeapon(int newCharacterType, int playerID)
	{
		gc.playerController.ChangeWeaponLocal((PlayerType.CharacterType)newCharacterType);
	}

	public override void OnPlayerStun (int playerID)
	{
		gc.playerController.Stun();
	}

	public override void OnFinishedUpdatingXPBar (PauseMenuController pauseMenuController, int displayPlayerLevel)
	{
	}

    /// <summary>
    /// Single player applies pumpkin direction changes locally with no sync.
    /// </summary>
    public override void OnPumpkinHitCollider(Pumpkin pumpkin, float p)
    {
        pumpkin.ChangeDirectionLocal(p);
    }

	/// <summary>
	/// The freezing steps run only when the game is not already in the pause menu: they reset the
	/// enemy spawner, move the camera into pause, pass the run's XP to the menu, hide the HUD, and
	/// deactivate the player and all enemies. The perk menu layout below is applied on every call.
	/// </summary>
	public override void ShowPerkSelectionMenu()
	{
	    if (!gc.InPauseMenu)
	    {
	        gc.playerController.ForceExitJapaneseEffect(false);
	        Instantiator.Instance.ResetEnemySpawner = true;
            gc.currCamera.EnterPauseMenu(true);
            gc.pauseMenuController.pauseCamera.enabled = true;

            gc.pauseMenuController.XpSet(xpGathered);
            gc.ShowGamePlayGUI(false);
            InitializeMusicManager();
            gc.playerController.Deactivate();
            DeactivateEnemies();
        }

		gc.pauseMenuController.ShowPerkSelectionMenu();
		gc.pauseMenuController.currentScore.transform.parent.gameObject.SetActive(false);
		gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActive(false);
		// In single player the score panels are hidden and the level text moves to the
		// single-player position.
		gc.pauseMenuController.playerLevelText.transform.localPosition = gc.pauseMenuController.PlayerLevelTextPositionInSinglePlayer;
	}


	public override void OnPlayerDied(PlayerController aPC)
	{

	    // Stops the perk-button coroutine and the slowdown coroutine so that neither restores
	    // speeds or buttons after death. Because the slowdown's timed restore never runs, a perk
	    // slowdown is undone by hand just below.
	    gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
        StopCoroutine(changeGameSpeedRoutine);
		ToolsFun.GetInstance().AddPlayerDiedTimes();
        if (inSlowDownByPerk)
        {
            gc.SetGlobalEnemyAnimationSpeed(1f, inSlowDownByPerk);
            gc.musicManager.FadePitch(1f, .1f);
            gc.playerController.SetPlayerSpeedTrailEnabled(false);
            inSlowDownByPerk = false;
        }

        gc.pauseMenuController.SetHadShowItemLayer(false);

        // On the Christmas level, dying drops any carried gift: the sack is hidden and the chimney
        // state is reset.
        if (gc.ChristmasLevelLoaded)
		{
            aPC.ShowSantaSack(false);
            ChangeChimneyState(false);
		}
        DifficultyManager.LastRunMuffinsCollected = muffinsGathered;

        // MuffinCountSet reports whether this run beat the stored highscore. The popup is queued
        // only after the perk menu has been opened further down.
        bool newHighScore = gc.pauseMenuController.MuffinCountSet(muffinsGathered);
		// A death breaks the streak of muffins collected without killing an enemy.
		MuffinsGatheredWithoutEnemyKill = 0;
		
		AchievementManager.EnemyLoadingTipsUpdate();
		AchievementManager.PlayerDeadLoadingTipsUpdate(aPC.CurrentPlayerType);
		AchievementManager.PlayerKillLoadingTipsUpdate(aPC.CurrentPlayerType);
        AchievementsCheck();
        // Started by name so that the cached achievements from AchievementsCheck are sent one
        // frame later.
        StartCoroutine("SendAchievements");
        if (DebugMuffin.StatsDebugEnabled())
        {
            // Debug stats add this run's XP to "simpleXp" plus the level index minus one, the same
            // key AnalyticsLog reads.
            var key = "simpleXp" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1);
            var value = PrefsWriter.GetValue<float>(key, 0);
            PrefsWriter.SetValue(key, value + xpGathered);
        }

        // set level unmber, level state, reset level state
        int level = ToolsFun.GetInstance().GetCurLevelIndex();
        // Level state 2 is sent on death; RestartLevel sends 0 and a muffin level unlock sends 1.
        PurchaseAndroid.getInstance().SetLevelState(2, "level" + level);
		ShowPerkSelectionMenu();


        if (newHighScore)
        {
            int loadedLevel = gc.LEVEL_ACTUALLY_LOADED;
            // The star count is derived from the stored level highscore, which MuffinCountSet has
            // just updated.
            int starsForLevel = DifficultyManager.StarsToShowBasedOnLevelHighscore(loadedLevel, prefsKeeper.LevelHighScore);
            gc.popUpSystem.AddHighScoreMessage(starsForLevel, prefsKeeper.LevelHighScore, Language.LevelNumberLanguageOrder(Language.Instance.GetText(GConst.levelInfo[(GConst.Level)loadedLevel].levelNameKey), " ", Language.Instance.GetText("SCENE")) + ":", prefsKeeper.LevelHighScore.ToString(), new EventHandler(this.OnPopUpHideOnClickClicked), GamePlayController.Instance.popUpSystem.popupHighScore, gc.popUpSystem.soundAchivement);
            gc.popUpSystem.ShowAllMessages();
        }
		if (TutorialMode)
		{
            // Each tutorial death resets the kill count and raises the death count. Message 4
            // shows on exactly the second death, and tutorial mode ends once the next level is
            // already unlocked.
            TutorialPlayerDeadCount++;
			tutorialEnemyKills = 0;
			if (tutorialPlayedDeadCount == 2)
			{
				CheckAndShowTutorialMessage(4);

			}

		    if (prefsKeeper.GetLevelUnlock("LevelUnlocked" + GConst.levelInfo[(GConst.Level) (gc.LEVEL_ACTUALLY_LOADED + 1)].sceneName))
		    {
                TutorialMode = false;
		    }
		}

        // If Dracula is mid-animation on the Halloween level, it is told the player died.
        if (gc.HaloweenLevelLoaded && gc.Dracula)
        {
            gc.Dracula.PlayerDiedWhileAnimating();
        }
	}

    private IEnumerator SendAchievements()
    {
        // Yields one frame before sending.
        yield return 1;
        AchievementManager.SendCachedAchivements();
    }

	/// <summary>
	/// The enemy is deactivated and also removed from the active list, so the later loops over
	/// activeEnemies skip it.
	/// </summary>
	public override void OnEnemyDeactivated(EnemyModel enemyModel)
	{
		enemyModel.SimpleDeactivate();
		inst.activeEnemies.Remove(enemyModel);
	}

	public override void OnEnemyReceivedFatalDamage(EnemyModel enemyModel, WeaponTable.AttackInfo sendData)
	{
		enemyModel.Die(sendData);
	}

	public override void OnEnemyHitCollider(EnemyModel enemyModel, int newDir)
	{
		enemyModel.ChangeDirectionLocal(newDir);
	}

    // Spawn Enemy: Update pool 
	public override void OnInstantiatorSpawnedEnemy(int enemyType, int enemyPoolIndex, int spawnPointIndex,
	    bool angryEnemy)
	{

        // The Instantiator maps the spawn point index to a pool index and a movement direction. On
        // the Halloween level, and at Christmas spawn point 1, the direction is replaced by a coin
        // flip: a Random.Range(-1f, 1f) result above 0 gives 1, otherwise -1.
        int movementDirection;
        int poolIndex = Instantiator.Instance.GetSpawnPointIndexAndMovementDirection(spawnPointIndex,
            out movementDirection);

        if ((GamePlayController.Instance.HaloweenLevelLoaded ||
            (GamePlayController.Instance.ChristmasLevelLoaded && spawnPointIndex == 1)))
        {
            if (UnityEngine.Random.Range(-1f, 1f) > 0)
            {
                movementDirection = 1;
            }
            else
            {
                movementDirection = -1;
            }
        }

	    // On the Halloween level the pool index follows the player's side: player x below 0 picks
	    // 0, otherwise 1.
	    if (GamePlayController.Instance.HaloweenLevelLoaded)
	    {
	        if (GamePlayController.Instance.playerController.XForm.position.x < 0)
	        {
	            poolIndex = 0;
	        }
	        else
	        {
	            poolIndex = 1;
	        }
	    }

        Instantiator.Instance.SpawnEnemySimple(enemyType, enemyPoolIndex, poolIndex, movementDirection, angryEnemy);
	}

    public void ShowDracula()
	{
	}

	public override void OnNetworkSyncScriptAwake(MonoBehaviour networkPlayerSync)
	{
		// Single player removes network sync: the script and its NetworkView are destroyed.
		// GetComponent still works on the second line because Unity defers object destruction to
		// the end of the frame.
		Destroy(networkPlayerSync);
		Destroy(networkPlayerSync.GetComponent<NetworkView>());
	}

	public override void OnMineExploded(PlayerController ownerID, int PoolIndex)
	{
		ownerID.DetonateMine(PoolIndex);
	}

	public override void OnPlayerHitByEnemy(EnemyModel aEnemy, PlayerController aPC)
	{
        // When a Diablo boss is present, every hit on the player makes it laugh.
        if (gc.Diablo)
        {
            gc.Diablo.StartLaughing();
        }

		if (aEnemy.Anim)
		{
			// The hit animation is rewound to 0 so that it replays from the start even if it was
			// already playing.
			aEnemy.Anim["HitPlayer"].time = 0;
			aEnemy.Anim.Play("HitPlayer");
		}

		aPC.TouchedByEnemy(aEnemy);
	}

	/// <summary>
	/// The Beanstalk level shows height with one decimal instead of muffins, e.g. 12.345 becomes
	/// "12.3".
	/// </summary>
	public override void UpdateInGameMuffinCount()
	{
	    if (!gc.BeanStalkLevelLoaded)
	    {
	        gc.inGameMuffinCount.SetText(muffinsGathered.ToString(), true);
	    }
	    else
	    {
	        gc.inGameMuffinCount.SetText(heightReached.ToString("0.0"), true);
	    }
	}

	public override void OnChangeRoleButtonPressed(PlayerController aPC)
	{
		// Dead players cannot change role.
		if (aPC.Alive)
		{
			AudioUtils.PlaySoundClip(aPC.AudioSource, aPC.transformSound);
			PlayerType.CharacterType newCharacterType = GetNewRandomCharacterType(aPC);

            if (gc.ChristmasLevelLoaded)
            {
                aPC.ShowSantaSack(false);
            }

			// While the Bull form is active, the new character is stored as the Bull's previous
			// type so that it applies when the Bull form ends. Otherwise the weapon changes at
			// once.
			if (aPC.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
			{
				(aPC.CurrentPlayerType as Bull).PreviousPlayerCharacterType = newCharacterType;
			}
			else
			{
				aPC.ChangeWeaponLocal(newCharacterType);
			}

			// The appear voice plays only if that character has a sound assigned.
			if (aPC.characters[(int)newCharacterType].soundAppear)
            {
				VoiceManager.PlayLadyTaunt(aPC.AudioSource, aPC.characters[(int) newCharacterType].soundAppear);
            }
		}
	}

    /// <summary>
    /// Same flow as the random role change, but with the type given by the caller.
    /// </summary>
    public override void ChangeRoleByTpye(PlayerController aPC, PlayerType.CharacterType roleType)
    {
        if (aPC.Alive)
        {
            AudioUtils.PlaySoundClip(aPC.AudioSource, aPC.transformSound);
            PlayerType.CharacterType newCharacterType = roleType;

            if (gc.ChristmasLevelLoaded)
            {
                aPC.ShowSantaSack(false);
            }

            if (aPC.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
            {
                (aPC.CurrentPlayerType as Bull).PreviousPlayerCharacterType = newCharacterType;
            }
            else
            {
                aPC.ChangeWeaponLocal(newCharacterType);
            }

            if (aPC.characters[(int)newCharacterType].soundAppear)
            {
                VoiceManager.PlayLadyTaunt(aPC.AudioSource, aPC.characters[(int)newCharacterType].soundAppear);
            }
        }
    }

    /// <summary>
    /// Handles a muffin pickup. The next spawn position is computed before the character change and
    /// the counters are updated, so spawn-point difficulty still uses the old muffin count.
    /// </summary>
    public override void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin)
	{
        if (gc.Diablo)
        {
            gc.Diablo.OneMuffinWasPicked();
        }

        // The muffin's position is cached before it is deactivated, to place the floating Bull
        // text later.
        var muffinParticlesPosition = aMuffin.transform.position;
        Instantiator.Instance.SpawnScoreText(aMuffin.transform.position, 30);
        // The muffin is released back to its pool and then hidden; the replacement comes from the
        // same pool 0.
        Instantiator.Instance.DeactivateMuffin(aMuffin.PoolIndex);

        var spawnPosition = GetValidMuffinSpawnPosition();

	    aMuffin.gameObject.SetActive(false);

        // At Christmas, the next muffin is delivered by the SantaIsComing coroutine. Any earlier
        // delivery is stopped first, so only the newest spawn position is used.
        if (gc.ChristmasLevelLoaded)
        {
            StopCoroutine("SantaIsComing");
            StartCoroutine("SantaIsComing", spawnPosition);
            //One of the muffins had spawned, now waiting until the santa will spawn another one
            ChangeChimneyState(false);
        }
        else
        {
            Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, spawnPosition.x, spawnPosition.y,
            spawnPosition.z);
        }

		// Character change, score and tutorial effects apply only if the picker is alive, though
		// the muffin is respawned either way.
		if (aPC.Alive)
		{
			AudioUtils.PlaySoundClip(aPC.AudioSource, aPC.transformSound);
			PlayerType.CharacterType newCharacterType = GetNewRandomCharacterType(aPC);

		    if (gc.ChristmasLevelLoaded)
		    {
		        aPC.ShowSantaSack(false);
		    }

            if (aPC.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
            {
                (aPC.CurrentPlayerType as Bull).PreviousPlayerCharacterType = newCharacterType;
                // With the Bull active, the held character's localized name floats above the
                // pickup spot to show what comes next.
                Instantiator.Instance.SpawnFloatingText(muffinParticlesPosition + Vector3.up*2, Language.Instance.GetText("CHARACTER_NAME_" + (int) newCharacterType));
            }

            else
            {
			// While gc.StopCount is positive, a pickup spends one count and refreshes the skill
			// timer instead of changing the character.
			if(gc.StopCount <= 0){
			    aPC.ChangeWeaponLocal(newCharacterType);
			}else{
			    gc.StopCount--;
			    gc.playerController.RefrshSkillTime();
			    Debug.Log(" OnPlayerTouchedMuffin count songbing = " + gc.StopCount);
			}

            }

			if (aPC.characters[(int) newCharacterType].soundAppear)
            {
				VoiceManager.PlayLadyTaunt(aPC.AudioSource, aPC.characters[(int) newCharacterType].soundAppear);
            }

			// Matches the 30 shown in the score text spawned above.
			xpGathered += 30;
			muffinsGathered++;
            // Both streak counters grow here; a death resets MuffinsGatheredWithoutEnemyKill to 0
            // and an enemy kill resets it as well.
            MuffinsGatheredWithoutEnemyDead++;
            MuffinsGatheredWithoutEnemyKill++;

			iTweenExtensions.PunchScale(gc.inGameMuffinIcon, Vector3.one * 0.06f, 1f, 0f, true);
			UpdateInGameMuffinCount();
			// Unlock checks run after the counters are updated, because they compare
			// muffinsGathered to exact thresholds.
			CheckIfUnlockOccured();

            // Tutorial Mode Handler
			if (TutorialMode)
			{
				// Resets the tutorial kill counter through the property, so the four-kill message
				// needs four kills after the latest muffin.
				TutorialEnemyKilled = 0;
				if (muffinsGathered == 2)
				{
				    // At exactly two muffins, tutorial message 3 and the muffin text show only
				    // while the level at the loaded index minus one is still locked.
				    if (
				        !prefsKeeper.GetLevelUnlock("LevelUnlocked" +
				                                    GConst.levelInfo[(GConst.Level) (gc.LEVEL_ACTUALLY_LOADED - 1)].sceneName))
				    {
				        CheckAndShowTutorialMessage(3);
				        if (gc.TutorialGUIManager)
				        {
				            gc.TutorialGUIManager.ShowMuffinsText();
				        }
				    }
				}

			    // hide countdown
				if (muffinsGathered == 3 && gc.TutorialGUIManager)
				{
                    gc.TutorialGUIManager.DeactivateAndDestroy();
				}
			}

            // Dracula appears on every fifth muffin, e.g. at 5, 10 and 15, only on the Halloween
            // level and only when a Dracula object exists.
            if (gc.HaloweenLevelLoaded && gc.Dracula && muffinsGathered % 5 == 0)
            {
                gc.Dracula.ShowDracula();
            }
		}

	}

    /// <summary>
    /// The animation name comes from the current spawn point's name: the text after the first
    /// underscore must parse as an integer, so "Point_2" plays "spawn2". The muffin appears 2
    /// seconds later and the animation object hides after 8 more. Without an animation, the muffin
    /// spawns immediately.
    /// </summary>
    private IEnumerator SantaIsComing(Vector3 spawnPosition)
    {
        if (gc.SantaIsComingAnime)
        {
            gc.SantaIsComingAnime.gameObject.SetActive(true);
            var name = Instantiator.Instance.CurrentMuffinSpawnPoint.name.Split('_')[1];
            int spawnpoint = int.Parse(name);
            gc.SantaIsComingAnime["spawn"+spawnpoint].time = 0;
            gc.SantaIsComingAnime.Play("spawn" + spawnpoint);
            if (gc.SoundSantaIsComing)
            {
                // The Santa sound plays through the door animation's AudioSource.
                AudioUtils.PlaySoundClip(gc.DoorAnimation.GetComponent<AudioSource>(), gc.SoundSantaIsComing);
            }
            yield return new WaitForSeconds(2);
            Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, spawnPosition.x,
                spawnPosition.y, spawnPosition.z);
            yield return new WaitForSeconds(8);
            gc.SantaIsComingAnime.gameObject.SetActive(false);
        }
        else
        {
            Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, spawnPosition.x,
                spawnPosition.y, spawnPosition.z);
        }
    }

    private IEnumerator MuffinPickupTest(PlayerController aPC, MuffinScript aMuffin)
	{
		yield return 0;
	}
    #region [Analytics LOG]

	#region Analytics LOG

    /// <summary>
    /// Playtime in minutes is the stored "time" total for this level plus minutes since load.
    /// Inside each one-minute window (29-30, 59-60, 119-120, 179-180) it records XP per minute
    /// once, with a stored value of -1 meaning not yet recorded. E.g. 600 run XP plus 300 stored
    /// over 29.5 minutes logs 31.
    /// </summary>
    private void AnalyticsLog()
    {
        //10 muffins getting time,ratio, 15 muffins time, ratio , 20 muffins time, ratio

        var LevelCount = GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1;
        var TOTAL_TIME = PrefsWriter.GetValue<float>("time" + LevelCount, 0) +
                         Time.timeSinceLevelLoad/60f;
        var C_XP = PrefsWriter.GetValue<float>("simpleXp" + LevelCount, 0);

        if (TOTAL_TIME > 29 && TOTAL_TIME < 30 && PrefsWriter.GetValue<float>("time30" + LevelCount, -1) == -1)
        {
            PrefsWriter.SetValue<float>("time30" + LevelCount, (xpGathered + C_XP)/TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "XPRATIO", "30",
                Mathf.RoundToInt((xpGathered + C_XP)/TOTAL_TIME));
        }
        if (TOTAL_TIME > 59 && TOTAL_TIME < 60 && PrefsWriter.GetValue<float>("time60" + LevelCount, -1) == -1)
        {
            PrefsWriter.SetValue<float>("time60" + LevelCount, (xpGathered + C_XP)/TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "XPRATIO", "60",
                Mathf.RoundToInt((xpGathered + C_XP)/TOTAL_TIME));
        }
        if (TOTAL_TIME > 119 && TOTAL_TIME < 120 && PrefsWriter.GetValue<float>("time120" + LevelCount, -1) == -1)
        {
            PrefsWriter.SetValue<float>("time120" + LevelCount, (xpGathered + C_XP)/TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "XPRATIO", "120",
                Mathf.RoundToInt((xpGathered + C_XP)/TOTAL_TIME));
        }
        if (TOTAL_TIME > 179 && TOTAL_TIME < 180 && PrefsWriter.GetValue<float>("time180" + LevelCount, -1) == -1)
        {
            PrefsWriter.SetValue<float>("time180" + LevelCount, (xpGathered + C_XP)/TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "XPRATIO", "180",
                Mathf.RoundToInt((xpGathered + C_XP)/TOTAL_TIME));
        }
        // Muffin milestones 10, 15 and 20 each record the total playtime once per level, using the
        // same -1 sentinel.
        if (muffinsGathered == 10 &&
            PrefsWriter.GetValue<float>("TOTAL_COUNTDEBUG10" + LevelCount, -1) == -1)
        {
			PrefsWriter.SetValue<float>("TOTAL_COUNTDEBUG10" + LevelCount, TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "MUFFIN", "10",
                Mathf.RoundToInt(TOTAL_TIME));
        }
        if (muffinsGathered == 15 &&
            PrefsWriter.GetValue<float>("TOTAL_COUNTDEBUG15" + LevelCount, -1) == -1)
        {
        	PrefsWriter.SetValue<float>("TOTAL_COUNTDEBUG15" + LevelCount, TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "MUFFIN", "15",
                Mathf.RoundToInt(TOTAL_TIME));
        }
        if (muffinsGathered == 20 &&
            PrefsWriter.GetValue<float>("TOTAL_COUNTDEBUG20" + LevelCount, -1) == -1)
        {
        	PrefsWriter.SetValue<float>("TOTAL_COUNTDEBUG20" + LevelCount, TOTAL_TIME);
            Analytics.logEvent("STATS", "LEVEL" + LevelCount, "MUFFIN", "20",
                Mathf.RoundToInt(TOTAL_TIME));
        }
    }
    #endregion	
	#endregion
	/// <summary>
	/// Single player applies the red-edge immunity effect to the local player, ignoring the player
	/// id.
	/// </summary>
	public override void OnPlayerTurnEdgesRedForImmunity(float injuryImmunityTime, int playerId)
	{
		gc.playerController.TurnEdgesRedForImmunity(injuryImmunityTime);
	}

    /// <summary>
    /// Single player has no connection to drop; the handler only hides the status message.
    /// </summary>
    public override void OnButtonForceDisconnectPressed(object sender, EventArgs ea)
    {
        gc.popUpSystem.HideStatusMessage(true);
    }

    /// <summary>
    /// Sets a rated flag in prefs before opening the store rating page.
    /// </summary>
    public void OnRateGamePressed(object sender, EventArgs args)
    {
        gc.popUpSystem.HidePopUpMessage();
        PrefsWriter.SetValue<bool>("GameWasRatedForVersion_1.0.2", true);
        ConditionalCompile.GoToGameRatingPage();
    }

    /// <summary>
    /// Generic dismiss handler that only hides the current popup.
    /// </summary>
    public void OnPopupDismissed(object sender, EventArgs args)
    {
        gc.popUpSystem.HidePopUpMessage();
    }

    public void ShowRateTheGamePopup()
    {
        
    }

    public void ShowFacebookPopUp()
	{
	}
	/// <summary>
	/// Hides the popup before opening the external page in the system browser.
	/// </summary>
	public void OnFacebookGamePressed(object sender, EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage();
		Application.OpenURL("http://www.facebook.com/MuffinKnight");
	}

	public void ShowTwitterPopUp()
	{
	}
	public void OnTwitterGamePressed(object sender, EventArgs args)
	{
		// Same pattern: hide the popup, then open the external page.
		gc.popUpSystem.HidePopUpMessage();
		Application.OpenURL("http://twitter.com/#!/@examplestudio");
	}

    public override void OnLavaBossKilled()
    {
        // Runs only when the player mode is at least the stored prestige mode. Otherwise the boss
        // kill gives no XP award and no end popup.
        if (prefsKeeper.PlayerMode >= prefsKeeper.GetValueCS("PrestigeMode", 0))
        {
            gc.pauseMenuController.MuffinCountSet(muffinsGathered);

            int playerLevel = prefsKeeper.PlayerLevel;
            int xpWithoutBonus = 0;
            int xpWithBonuses = 0;

            // A level multiplier below 1 reduces both totals. A multiplier of 1 or more only adds
            // a bonus: 100 XP at 1.5 gives 100 without bonus and 150 with it.
            if (GConst.levelInfo[(GConst.Level)GamePlayController.Instance.LEVEL_ACTUALLY_LOADED].difficultyXPMultiplier < 1.0f)
            {
                xpWithoutBonus = Mathf.CeilToInt(XpGathered * GConst.levelInfo[(GConst.Level)GamePlayController.Instance.LEVEL_ACTUALLY_LOADED].difficultyXPMultiplier);
                xpWithBonuses = xpWithoutBonus;
            }
            else
            {
                xpWithoutBonus = XpGathered;
                xpWithBonuses = Mathf.CeilToInt(xpWithoutBonus * GConst.levelInfo[(GConst.Level)GamePlayController.Instance.LEVEL_ACTUALLY_LOADED].difficultyXPMultiplier);
            }

            // Prestige level p adds XP times PRESTIGE_MODE_MULTIPLIER[p - 1] minus XP: with a
            // multiplier of 1.5, 100 XP adds 50 more.
            if (GamePlayController.Instance.playerController.PrestigeModeLevel > 0)
            {
                xpWithBonuses += Mathf.CeilToInt(XpGathered * GConst.PRESTIGE_MODE_MULTIPLIER[GamePlayController.Instance.playerController.PrestigeModeLevel - 1] - XpGathered);
            }

			// The multiplayer handlers add a further 20%, rounded up: 100 XP adds 20.
			if (GamePlayController.Handler is MultiPlayerGC || GamePlayController.Handler is MultiplayerSTEAM)
			{
				xpWithBonuses += Mathf.CeilToInt(XpGathered * 1.2f - XpGathered);
			}

            // The stored XP total is added, so the pause menu receives the cumulative XP after
            // this award.
            int difference = prefsKeeper.XP;    
            gc.pauseMenuController.UpdatePointsAndStuff(playerLevel, xpWithBonuses + difference);

            // The end popup is shown after the points update, and it advances the prestige level.
            ShowEndGamePopup();
        }
    }

    public override void OnButtonRestartPressed()
    {
        // A visible popup absorbs the press: it is closed and nothing else happens.
        if (gc.popUpSystem.IsShowingMessage)
        {
            gc.popUpSystem.HidePopUpMessage();
            return;
        }

        // In the tutorial, with unspent level-up points and no character upgraded, the first press
        // shows message 8 and sets the flag; the next press restarts.
        if (TutorialMode && prefsKeeper.LevelUpPoints > 0 && AllCharactersAtLvl1())
        {
            if (tutorialUnspentPointsShown)
            {
                RestartLevel();
            }
            else
            {
                CheckAndShowTutorialMessage(8);
                tutorialUnspentPointsShown = true;
            }
        }
        else
        {
            RestartLevel();
        }
    }

    /// <summary>
    /// Returns false as soon as any card's CurrentLevel is above 0; an empty card list returns
    /// true.
    /// </summary>
    private bool AllCharactersAtLvl1()
    {
        foreach (CharacterCard item in GamePlayController.Instance.pauseMenuController.characterUpgradeMenus.Items)
        {
            if (item.CurrentLevel > 0)
            {
                return false;
            }
        }
        return true;
    }

    #region Init and start level methods

    

    protected override IEnumerator WaitToLoadPlayersCoroutine()
    {
        yield return 0;
    }

	/// <summary>
	/// Initializes the perks.
	/// </summary>
	public override void InitializePerks()
	{
		// Six perk slots, 0 to 5. A stored "PERK_i" value of 1 marks a slot active and any other
		// value leaves it inactive.
		for (int i = 0; i < 6; i++)
		{
			gc.playerController.SetPerkActive(i, (prefsKeeper.GetValueCSPM("PERK_" + i, 0) == 1));
		}
	}

	/// <summary>
	/// Resets the existing player for a new run: it clears the death animation, moves to a random
	/// spawn point, clears particles and shows the player.
	/// </summary>
	protected override IEnumerator InitPlayers()
    {
        gc.playerController.CurrentPlayerType.StopAnimDie();
        gc.playerController.XForm.position = gc.GetRndSpawnPosition();
        gc.playerController.ClearParticles();
        gc.playerController.ShowAndSpawn();
        yield return 0;
    }

    protected override void DeactivateEnemies()
    {
        // Walks the list backwards while deactivating and then clears the list in one step, so all
        // entries end up removed.
        for (int i = inst.activeEnemies.Count - 1; i >= 0; i--)
        {
            inst.activeEnemies[i].SimpleDeactivate();
        }
        Instantiator.Instance.activeEnemies.Clear();
    }

    /// <summary>
    /// With no current spawn point, it takes the group nearest the player by squared distance,
    /// counting only those under 10000 (100 units), and asks it for a point at difficulty 0.
    /// Otherwise it advances the current point at the difficulty for the run's muffin count.
    /// </summary>
    public override Vector3 GetValidMuffinSpawnPosition()
    {
        if (!Instantiator.Instance.CurrentMuffinSpawnPoint)
		{
			if (inst.muffinSpawnPositions.Items.Count > 0)
			{
                float minDist = 10000;
                int minDistIndex = -1;
			    Vector3 playerPosition = GamePlayController.Instance.playerController.XForm.position;

                for (int i = 0; i < inst.muffinSpawnPositions.Items.Count; i++)
                {
                    if ((inst.muffinSpawnPositions.Items[i].transform.position - playerPosition).sqrMagnitude < minDist)
                    {
                        minDist = (inst.muffinSpawnPositions.Items[i].transform.position - playerPosition).sqrMagnitude;
                        minDistIndex = i;
                    }
                }

			    if (minDistIndex != -1)
			    {
			        Instantiator.Instance.CurrentMuffinSpawnPoint = 
                        inst.muffinSpawnPositions[minDistIndex].GetNextSpawnPoint(DifficultyManager.GetCurrentDifficulty(0));
			    }
                else
                {
                    DebugMuffin.LogError("muffin spawning can't find distance to player");
                }
				
			}
			else
			{
				DebugMuffin.LogError("no muffin spawn points initialized");
			}
		}
		else
		{
		    Instantiator.Instance.CurrentMuffinSpawnPoint =
		        Instantiator.Instance.CurrentMuffinSpawnPoint.GetNextSpawnPoint(DifficultyManager.GetCurrentDifficulty(MuffinsGathered));
		}

        // A random point on the unit sphere, scaled by the spawn radius with its z dropped, gives
        // an x/y offset no longer than the radius. The muffin therefore stays on the spawn point's
        // plane.
        var pointOnSphere = UnityEngine.Random.onUnitSphere * Instantiator.Instance.CurrentMuffinSpawnPoint.spawnPointRadius;
		return Instantiator.Instance.CurrentMuffinSpawnPoint.transform.position + new Vector3(pointOnSphere.x, pointOnSphere.y, 0);
    }

    protected override IEnumerator SpawnFirstMuffin()
    {
        // At Christmas the position is chosen first, Santa starts after 1.5 seconds, and the
        // muffin arrives through SantaIsComing. Other levels wait 0.5 seconds, then choose the
        // position and spawn at once.
        if (gc.ChristmasLevelLoaded)
        {            
            var vp = GetValidMuffinSpawnPosition();
            yield return new WaitForSeconds(1.5f);
            StopCoroutine("SantaIsComing");
            //spawn santa to make muffin appear
            StartCoroutine("SantaIsComing", vp);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            var vp = GetValidMuffinSpawnPosition();
            Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, vp.x, vp.y, vp.z);
        }
    }

	#endregion

	#region Collidable implementation
    /// <summary>
    /// Falling into a hole sends the player into fire with the given respawn point;
    /// OnPlayerControllerSurvivedFire then completes the respawn.
    /// </summary>
    public override void OnPlayerFallThroughHole(PlayerController aPlayerController, Vector3 respawnPosition)
    {
		aPlayerController.FallInFire(respawnPosition);
    }

	/// <summary>
	/// Clones the given player prefab at the first player spawn position; the caller replaces
	/// gc.playerController with the clone.
	/// </summary>
	private PlayerController CreatePlayer(PlayerController aPlayerController)
	{
		return (PlayerController)Instantiate(aPlayerController, gc.playerSpawnPositions[0].position, Quaternion.identity);
	}

	public override void OnEnemyKilled(bool mustDeactivate, PlayerController pc, EnemyModel aEnemy)
	{
		
		// A kill without an owner is only logged and earns nothing.
		if (pc == null)
		{
			DebugMuffin.LogError("Owner not set!!");
		}
		else
		{
			// XP grows by the enemy's own XPPoints, and a score text shows the same amount at the
			// enemy.
			xpGathered += aEnemy.XPPoints;
			Instantiator.Instance.SpawnScoreText(aEnemy.XForm.position, aEnemy.XPPoints);
			KillCount++;
			MuffinsGatheredWithoutEnemyKill = 0; 
			
			gc.playerController.CurrentPlayerType.STATS_KILL_COUNT ++;
			
			// In the tutorial, kills count only while the player is alive. Message 1 is requested
			// at exactly the fourth, and it also needs at least one tutorial death.
			if (TutorialMode && gc.playerController.Alive)
			{
				tutorialEnemyKills++;
				if (tutorialEnemyKills == 4)
				{
					CheckAndShowTutorialMessage(1);
				}
			}
		}
	}

	public override void OnPlayerShootHeavyWeapon(PlayerController aPlayer, Vector2 shakeData)
	{
		gc.currCamera.StartShaker(shakeData);
	}

	public override void OnShakeCameraVertical(PlayerController aPlayer, Vector2 shakeData)
	{
		gc.currCamera.StartVerticalShaker(shakeData);
	}

	public override void OnFreezeEnemy(EnemyModel enemy, float frostLength, PlayerController owner)
	{
		// The owner's current type is cast to SnowMan, so this requires the owner to be in that
		// form. Large enemies get a large cube; small and flying enemies get a small one; other
		// types are not frozen. The duration comes from FROST_LENGTH_YETI indexed by the SnowMan
		// character level.
		if (enemy is EnemyLarge)
		{
			(owner.CurrentPlayerType as SnowMan).SpawnLargeIceCube(enemy, WeaponTable.FROST_LENGTH_YETI[(int)owner.characters[(int)PlayerType.CharacterType.SnowMan].CharacterLevel], owner);
		}
		else
			if (enemy is EnemySmall || enemy is EnemyFlying)
			{
				(owner.CurrentPlayerType as SnowMan).SpawnSmallIceCube(enemy, WeaponTable.FROST_LENGTH_YETI[(int)owner.characters[(int)PlayerType.CharacterType.SnowMan].CharacterLevel], owner);
			}
	}

	public override void OnSpawnIceWall(Vector3 position, int characterLvl, PlayerController owner)
	{
		(owner.CurrentPlayerType as SnowMan).SpawnIceWall(position, characterLvl);
	}
	#endregion

	public override void StartSpawningEnemies()
	{
		// Enemy spawning starts at most once per level; a repeat call only logs a warning. The
		// spawn coroutine runs on the Instantiator with gc.MaxEnemiesAtATime and 1.5.
		if (inst.StartedSpawningEnemies == false)
		{
			if (TutorialMode)
			{
				StartCoroutine("ShowDelayedInGameTutorialMessage", 0);
			}
			Instantiator.Instance.StartCoroutine(Instantiator.Instance.SpawnEnemiesCR(gc.MaxEnemiesAtATime, 1.5f));
		}
		else
		{
			DebugMuffin.LogWarning("tried to start spawning enemies more than once");
		}
	}

	#region GamePlayController Conversion Methods
	public override void ShowGUI()
	{
		// Moves the lives UI back to its initial position before choosing the muffin icon material
		// for the level type.
		Transform parentTrans = gc.playerLivesUI[0].transform.parent;
		parentTrans.localPosition = gc.initialPlayerLivesParentPosition;
        if (gc.ChristmasLevelLoaded)
        {
            // Christmas and Beanstalk also swap the highscore icon (materials 3 and 6); other
            // levels change only the in-game icon to material 0.
            gc.inGameMuffinIcon.GetComponent<Renderer>().material = gc.muffinIconMaterials[3];
            gc.highscoreMuffinIcon.GetComponent<Renderer>().material = gc.muffinIconMaterials[3];
        }
        else if (gc.BeanStalkLevelLoaded)
        {
            gc.inGameMuffinIcon.GetComponent<Renderer>().material = gc.muffinIconMaterials[6];
            gc.highscoreMuffinIcon.GetComponent<Renderer>().material = gc.muffinIconMaterials[6];
        }
        else
        {
            gc.inGameMuffinIcon.GetComponent<Renderer>().material = gc.muffinIconMaterials[0];
        }
		gc.inGameMuffinIconBlue.SetActive(false);
	}
    #region Custom changeGameSpeed

    public override void ChangeGameSpeed(float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk, int playerID = 0)
	{
        // The handle is kept so that OnPlayerDied can stop the slowdown early.
        changeGameSpeedRoutine = StartCoroutine(ChangeGameSpeedCR(slowdownTime, enemySlowSpeed, slowedDownByPerk));
	}

    protected override IEnumerator ChangeGameSpeedCR(float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk)
    {
        // Sets the global enemy animation speed, refreshes every active enemy, waits slowdownTime
        // seconds, then restores speed 1 and refreshes again. A perk slowdown also halves the
        // music pitch, disables the perk button and shows the speed trail, and the first two
        // effects are undone at the end.
        inSlowDownByPerk = slowedDownByPerk;

        gc.SetGlobalEnemyAnimationSpeed(enemySlowSpeed, slowedDownByPerk);

        if (slowedDownByPerk)
        {

            gc.musicManager.FadePitch(0.5f, 0.5f);
            gc.inputController.SetPerkButtonActive(false);
            gc.playerController.SetPlayerSpeedTrailEnabled(true);
        }
        // Enemies already active must refresh to take on the new global speed.
        foreach (EnemyModel enemy in Instantiator.Instance.activeEnemies)
        {
            enemy.RefreshEnemyAnimationSpeed();
        }

        yield return new WaitForSeconds(slowdownTime);

        gc.SetGlobalEnemyAnimationSpeed(1, slowedDownByPerk);
        if (slowedDownByPerk)
        {
            gc.musicManager.FadePitch(1f, 0.5f);
            gc.playerController.SetPlayerSpeedTrailEnabled(false);
        }

        foreach (EnemyModel enemy in Instantiator.Instance.activeEnemies)
        {
            enemy.RefreshEnemyAnimationSpeed();
        }

        // Cleared only if the coroutine runs to completion; when it is stopped early, OnPlayerDied
        // resets the flag itself.
        inSlowDownByPerk = false;
    }
    #endregion

    public override void OnButtonPausePressed(object sender, EventArgs ea)
	{
        // A visible popup absorbs the pause press and is closed instead.
        if (gc.popUpSystem.IsShowingMessage)
        {
            gc.popUpSystem.HidePopUpMessage();
            return;
        }

		if (!gc.InPauseMenu)
		{
            gc.musicManager.StopCoroutine("FadeGameplayMusic");
            gc.musicManager.StopMusic();

            gc.pauseMenuController.pauseCamera.enabled = true;
            gc.pauseMenuController.mainCameraGrayscaleEffect.enabled = true;
            gc.pauseMenuController.ShowPauseMenu(true);
            gc.popUpSystem.HidePopUpMessage();
            gc.StopCoroutine("RealTimePause");
            gc.ShowGamePlayGUI(false);
            // Time.timeScale 0 freezes time-scaled gameplay; OnButtonBackToMenuPressed sets it
            // back to 1 before loading the menu.
            Time.timeScale = 0f;
		}
	}
	

	public override void ShowRoleChoice()
	{
		if (!gc.InPauseMenu)
		{
		}
	}
    public override void OnEnemyFallThroughHole(EnemyModel aEnemy)
    {                
        // The enemy is removed from play first, whatever its type.
        OnEnemyDeactivated(aEnemy);

        // A lava ball falling through makes the Diablo boss throw a ball on its head, but only
        // while the player is alive.
        if (aEnemy is EnemyLavaBall)
        {           
            if (gc.Diablo && gc.playerController.Alive)
            {
                gc.Diablo.ThrowABallOnBossHead();
            }
        }
        else
        {
            // On the tutorial level, with the first-time pref still set and the player alive,
            // message 2 is requested.
            if (gc.LEVEL_ACTUALLY_LOADED == (int)GConst.Level.Level_Tutorial && prefsKeeper.GetValueCS("noob at device", true) && gc.playerController.Alive)
            {
                CheckAndShowTutorialMessage(2);
            }
            // Other enemies come back at once as angry enemies of the same type and pool slot. The
            // spawn point index is random among -1, 0 and 1, since the integer Range excludes its
            // upper bound. Flying enemies on level index 11 are not respawned.
            if (!(aEnemy is EnemyFlying && gc.LEVEL_ACTUALLY_LOADED == 11))
            {
                GamePlayController.Handler.OnInstantiatorSpawnedEnemy(aEnemy.EnemyType(), aEnemy.PoolIndex, UnityEngine.Random.Range(-1, 2), true);
            }
        }
    }

	#endregion

	#region Initialization

	private void InitTutorialMode()
	{
		tutorialEnemyKills = 0;
	}

	/// <summary>
	/// After base setup it keeps one layout: any player mode above 0 keeps the hard layout and
	/// destroys the easy one, otherwise the reverse. This applies only when both layouts exist.
	/// </summary>
	public override void OnLevelSetupReady(LevelSetUp aLevelSetUp)
	{
		base.OnLevelSetupReady(aLevelSetUp);

        if (aLevelSetUp.easyLevelLayout && aLevelSetUp.hardLevelLayout)
        {
            if (prefsKeeper.PlayerMode > 0)
            {
                Destroy(aLevelSetUp.easyLevelLayout);
                aLevelSetUp.hardLevelLayout.SetActive(true);
            }
            else
            {
                Destroy(aLevelSetUp.hardLevelLayout);
                aLevelSetUp.easyLevelLayout.SetActive(true);
            }
        }

		// Single player does not use the radar, so its dot objects are destroyed.
		Destroy(gc.playerRadarDotTransform.gameObject);
		Destroy(gc.enemyLargeRadarDotTransform.gameObject);
		Destroy(gc.enemyRadarDotTransform.gameObject);
		Destroy(gc.muffinRadarDotTransform.gameObject);

		// The player must be created before characters, music and perks are initialized, because
		// those calls use gc.playerController.
		gc.playerController = CreatePlayer(gc.playerController);
		gc.SetPrefsForLocalUnlockedCharacters();
		gc.playerController.InitCharacters();
		InitializeMusicManager();

        // With a loading screen, the screen is notified that the level loaded; without one,
        // ReadyToStartLevel runs directly.
        if (gc.LoadingScreenObject)
        {
            gc.LoadingScreenObject.LevelWasLoaded(false);
        }
        else
        {
            ReadyToStartLevel();
        }
	    InitializePerks();

	}

    /// <summary>
    /// Allows cloud updates, shows queued popups and clears the going-solo message. If any perk is
    /// unlocked, spawning starts and enemies are cleared straight away so that the run opens on the
    /// perk menu. Otherwise a tutorial GUI decides: tutorial mode restarts the level with its GUI,
    /// and any other mode opens the perk menu.
    /// </summary>
    public override void ReadyToStartLevel()
    {
		GeneralPurposeVariables.CanReceiveCloudUpdates = true;
        if (gc.popUpSystem)
        {
            gc.popUpSystem.ShowAllMessages();
        }

        PrefsWriter.goingSoloMessage = string.Empty;
        if (gc.pauseMenuController.PerksUnlocked() != 0)
        {
            StartSpawningEnemies();
            DeactivateEnemies();
            if (gc.TutorialGUIManager)
            {
                gc.TutorialGUIManager.DeactivateAndDestroy();
            }
            ShowPerkSelectionMenu();
        }
        else
        {
            if (gc.TutorialGUIManager)
            {
                if (TutorialMode)
                {
                    gc.TutorialGUIManager.Initialize();
                    RestartLevel();
                }
                else
                {
                    StartSpawningEnemies();
                    DeactivateEnemies();
                    gc.TutorialGUIManager.DeactivateAndDestroy();
                    ShowPerkSelectionMenu();
                    Debug.Log("ShowPerkSelectionMenu  .....");
                }
            }
        }
    }

    /// <summary>
    /// The base restart runs first, then tutorial counters are reset.
    /// </summary>
    protected override void RestartLevel()
    {
        unLockAllCharacters();
        base.RestartLevel();

        if (TutorialMode)
        {

            InitTutorialMode();
        }

	    // Muffins start spawning unless a tutorial GUI is still being shown; with a tutorial GUI
	    // the item tutorial also starts.
	    if (gc.TutorialGUIManager)
	    {
            if (!gc.TutorialGUIManager.ShowingGUI)
            {
                StartSpawningMuffins();
                gc.ShowItemTutor1();
            }
	    }
	    else
	    {
            StartSpawningMuffins();
	    }

        // The Beanstalk level resets its modules to their initial state and spawns the first
        // module.
        if (gc.BeanStalkLevelLoaded)
        {
            gc.LevelModuleController.ResetToInitialState();
            SpawnLevelModule();
        }

        // set levle state to running
        int level = ToolsFun.GetInstance().GetCurLevelIndex();
        // Level state 0 marks the level as running again.
        PurchaseAndroid.getInstance().SetLevelState(0, "level" + level);
    }

    /// <summary>
    /// Dismiss handler for tutorial message 0: it stops the voice line and starts the item
    /// tutorial.
    /// </summary>
    public virtual void OnTutorMessageClick(object sender, EventArgs args)
    {
        gc.popUpSystem.HidePopUpMessage();
        VoiceManager.StopLadyVoice(gc.oldLadyAudioSource);
        gc.ShowItemTutor1();
    }

    #region Check and Show Tutorial Message
    /// <summary>
    /// Every message except 3 shows at most once ever, tracked by the persisted "TutMsgShown" key
    /// plus its number. Message 0 falls back to the item tutorial when already shown. Message 1
    /// also needs a prior tutorial death, and 6 does nothing. Queued popups are always shown at the
    /// end.
    /// </summary>
    public void CheckAndShowTutorialMessage(int msgNr)
	{
		string msgShownConst = "TutMsgShown" + msgNr;
	    AudioClip sound;
		switch (msgNr)
		{
			case 0:
				if (!prefsKeeper.GetValueCS(msgShownConst, false))
				{
				    prefsKeeper.SetValueCS(msgShownConst, true);
				    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/HelpYouUnlock");
                    gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("TUTORIAL_GO_GET_MY_MUFFINS_BACK"), OnTutorMessageClick, gc.popUpSystem.popupSimple, true, sound);
                    // Showing message 0 also sends event 1 through PurchaseAndroid.
                    PurchaseAndroid.getInstance().SendEevent(1, string.Empty, string.Empty, string.Empty);
                }
				else
				{
				    gc.ShowItemTutor1();
				}
				break;

			case 1:
				if (!prefsKeeper.GetValueCS(msgShownConst, false) && TutorialPlayerDeadCount > 0)
				{
					prefsKeeper.SetValueCS(msgShownConst, true);
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/DontMindCreatures");
					gc.popUpSystem.AddTutorialMessageWithImage(Language.Instance.GetText("TUTORIAL_DONT_MIND_THOSE_CREATURES"), OnPopUpHideOnClickClicked, gc.popUpSystem.PopupTutorialWithImage, 0, sound);
				}
				break;
			case 2:
				if (!prefsKeeper.GetValueCS(msgShownConst, false))
				{
					prefsKeeper.SetValueCS(msgShownConst, true);
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/DontMessWithAngry");
					gc.popUpSystem.AddTutorialMessageWithImage(Language.Instance.GetText("TUTORIAL_ANGRY_CREATURE"), OnPopUpHideOnClickClicked, gc.popUpSystem.PopupTutorialWithImage, 1, sound);
				}
				break;
			case 3:
                string levelKey = "LevelUnlocked" + GConst.levelInfo[GConst.Level.Level_Forest].sceneName;
				bool killedHalf = PrefsWriter.GetValueCSPM(levelKey, false);
				// Message 3 is not flagged, so it can repeat. It shows while the forest is not
				// unlocked and on tutorial deaths 1, 5, 9 and so on, where (deaths - 1) % 4 is 0;
				// with 0 deaths it never shows.
				if (!killedHalf && TutorialPlayerDeadCount > 0 && (TutorialPlayerDeadCount - 1) % 4 == 0)
				{
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/Pick10inARow");
					gc.popUpSystem.AddTutorialMessageWithImage(Language.Instance.GetText("TUTORIAL_PICK_10_MUFFINS_IN_A_ROW"), OnPopUpHideOnClickClicked, gc.popUpSystem.PopupTutorialWithImage, 2, sound);
				}
				break;
            case 4:
                if (!prefsKeeper.GetValueCS(msgShownConst, false))
                {
                    prefsKeeper.SetValueCS(msgShownConst, true);
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/ReachCharacterLevel");
                    gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("TUTORIAL_NEXT_STAGE_CHARACTER_LEVEL"), OnPopUpHideOnClickClicked, gc.popUpSystem.popupSimple, true, sound);
                }
                break;
            case 5:
                if (!prefsKeeper.GetValueCS(msgShownConst, false))
                {
                    prefsKeeper.SetValueCS(msgShownConst, true);
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/CharacterPointLevelUp");
                    gc.popUpSystem.AddTutorialMessageWithImage(Language.Instance.GetText("TUTORIAL_LEVEL_UP_GET_ONE_POINT"), OnPopUpHideOnClickClicked, gc.popUpSystem.PopupTutorialWithImage, 3, sound);
                    // Message 5 also starts the character level-up animation on the pause menu.
                    gc.pauseMenuController.StartCoroutine("LvlUpCharactersAnimate");
                }
                break;
            case 6:

                break;
            case 7:
                if (!prefsKeeper.GetValueCS(msgShownConst, false))
                {
                    prefsKeeper.SetValueCS(msgShownConst, true);
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/MakeCharactersStronger");
                    gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("TUTORIAL_MAKE_CHARACTERS_STRONGER"), OnPopUpHideOnClickClicked, gc.popUpSystem.popupSimple, true, sound);
                }
                break;
            case 8:
                if (!prefsKeeper.GetValueCS(msgShownConst, false))
                {
                    prefsKeeper.SetValueCS(msgShownConst, true);
                    sound = ResourceLoader.LoadAudioClip("VFX/Tutorials/UnspentPoints");
                    gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("TUTORIAL_UNSPENT_CHARACTER_POINTS"), OnPopUpHideOnClickClicked, gc.popUpSystem.popupSimple, true, sound);
                }
                break;
        }
		gc.popUpSystem.ShowAllMessages();
	}
	#endregion

	private void unLockAllCharacters()
	{
	}
    /// <summary>
    /// Checks unlocks after each muffin. The Bull check uses the lifetime count, stored plus this
    /// run. A level unlock happens only when this run's count exactly equals the next level's
    /// requirement, so it fires once as the count passes it.
    /// </summary>
    private void CheckIfUnlockOccured()
    {
        gc.CheckIfBullUnlocked(prefsKeeper.MuffinCount + muffinsGathered);

        // check if the next level can be unlocked
        int unlockedLevel = gc.LEVEL_ACTUALLY_LOADED + 1;
        // Skipped on the last level, since no level follows it.
        if (gc.LEVEL_ACTUALLY_LOADED < GConst.levelInfo.Count - 1 &&
            muffinsGathered == DifficultyManager.MuffinsRequierdToUnlockLevel(gc.LEVEL_ACTUALLY_LOADED + 1))
        {
            if (!prefsKeeper.GetLevelUnlock("LevelUnlocked" + GConst.levelInfo[(GConst.Level)unlockedLevel].sceneName))
            {
                string levelKey = "LevelUnlocked" + GConst.levelInfo[(GConst.Level)unlockedLevel].sceneName;
                // The unlock is persisted only in tutorial mode or when UseChineseLmMob is off;
                // the popup and event logic below run either way.
                if (TutorialMode || !GConst.UseChineseLmMob)
                {

                    prefsKeeper.SetValueCSPM(levelKey, true);
                    prefsKeeper.SetLevelUnlock(levelKey, true);
                animateLevelSelectButton = true;
                
                }

                // The thumbnail comes from levelThumbsMaterials at the loaded level index minus 2.
                Texture texture2D = gc.levelThumbsMaterials[gc.LEVEL_ACTUALLY_LOADED - 2].GetTexture("_MainTex");
                string unlockMessage = Language.Instance.GetText(GConst.levelInfo[(GConst.Level)unlockedLevel].levelNameKey) + Language.Instance.GetText("LEVEL_UNLOCKED");

				
			    int level = ToolsFun.GetInstance().GetCurLevelIndex();
				// State 1 marks a muffin unlock, and the event id is the unlocked level index plus
				// 2.
				PurchaseAndroid.getInstance().SetLevelState(1, "level" + level);
				PurchaseAndroid.getInstance().SendEevent(unlockedLevel + 2, string.Empty, string.Empty, string.Empty);

                // add level unlock message
                if (TutorialMode)
                {
                    // In the tutorial, the popup has a button that visits the forest unless
                    // ChinaMobile is set, in which case a plain unlock popup shows.
                    if (!GConst.ChinaMobile)
                    {
                        gc.popUpSystem.AddLevelUnlockWithButtonsMessage(texture2D, unlockedLevel, Language.Instance.GetText("TUTORIAL_FOREST_UNLOCKED_POPUP"), unlockMessage, OnVisitLevelForestClicked, OnPopUpHideOnClickClicked, gc.popUpSystem.popupWithThumbAndConfirmButtons, gc.popUpSystem.soundUnlock);
                    }
                    else
                    {
                        gc.popUpSystem.AddLevelUnlockedMessage(texture2D, unlockedLevel,  unlockMessage, OnPopUpHideOnClickClicked, gc.popUpSystem.popupLevelUnlocked, gc.popUpSystem.soundUnlock);
                    }
                }
                else
                {
                    if (!GConst.UseChineseLmMob)
                    {
                        // Outside the tutorial, dismissing this popup runs LevelThreeUnloclTip,
                        // which can open the unlock-game screen.
                        gc.popUpSystem.AddLevelUnlockedMessage(texture2D, unlockedLevel, unlockMessage, LevelThreeUnloclTip, gc.popUpSystem.popupLevelUnlocked, gc.popUpSystem.soundUnlock);
                        Debug.Log("unlockMessage = " + unlockMessage);
                    }

                }

                if (TutorialMode)
				{
                    // Unlocking the next level ends tutorial mode, which also hides the rope.
                    TutorialMode = false;
				}

                Analytics.logEvent("LEVEL", GConst.levelInfo[(GConst.Level)gc.LEVEL_ACTUALLY_LOADED].levelNameKey, "UNLOCK",
                    "MUFFIN UNLOCK", GConst.levelInfo[(GConst.Level)(gc.LEVEL_ACTUALLY_LOADED + 1)].levelNameKey, 1);
            }
            else
            {
                // When the next level is already unlocked and is index 4, the game is not fully
                // unlocked, the threshold is met and m_showVipState is set, this run's muffins are
                // added to the SongBing total and saved. The unlock-game screen then shows, and
                // the method returns before any character unlock or ShowAllMessages.
                bool unlockAll = ToolsFun.GetInstance().GetUnLockGame();

                bool mCanUnlock = muffinsGathered == DifficultyManager.MuffinsRequierdToUnlockLevel(unlockedLevel);

                PurchaseAndroid.getInstance().getTanChuangState();
                bool isShowMe = PurchaseAndroid.m_showVipState;

                if (unlockedLevel == 4 && !unlockAll && mCanUnlock && isShowMe)
                {
                    int songDanCount = ToolsFun.GetInstance().GetSongBing() + muffinsGathered;
                    ToolsFun.GetInstance().SetSongBing(songDanCount);
                    ToolsFun.GetInstance().SavePlayerData();

                    gc.ShowUnLockGame();
                    return;
                }
            }
        }
        else
        {
            // check if Song Bing can be unlocked 
            bool unlockAll = ToolsFun.GetInstance().GetUnLockGame();
            // The same SongBing check runs when the level threshold was not met, so here it passes
            // only if muffinsGathered equals the requirement computed for unlockedLevel.
            bool isCanUnlockSong  = muffinsGathered == DifficultyManager.MuffinsRequierdToUnlockLevel(unlockedLevel);
            PurchaseAndroid.getInstance().getTanChuangState();
            bool isShowMe = PurchaseAndroid.m_showVipState;

            if (unlockedLevel == 4 && !unlockAll && isCanUnlockSong && isShowMe)
            {
                int songDanCount = ToolsFun.GetInstance().GetSongBing() + muffinsGathered;
                ToolsFun.GetInstance().SetSongBing(songDanCount);
                ToolsFun.GetInstance().SavePlayerData();

                gc.ShowUnLockGame();
                return;
            }
        }

        // Character unlocks scan UNLOCK_ORDER from index 4 and fire when the lifetime muffin count
        // exactly equals a card's requirement. gc.UnlockedCharacterIndex is reset first, so a new
        // value is set only by an unlock on this pickup.
        int numOfUnlockedChars = GConst.UNLOCK_ORDER.Length;
        gc.UnlockedCharacterIndex = -1;
        int currentMuffinCount = prefsKeeper.MuffinCount + muffinsGathered;
        for (int i = 4; i < numOfUnlockedChars; i++)
        {


            if (currentMuffinCount == gc.pauseMenuController.characterUpgradeMenus[(int)GConst.UNLOCK_ORDER[i]].muffinsRequiredToUnlock)
            {
                // Bull, Health and PerkSlots are not persisted or added as playable characters
                // here. In demo mode only order indexes below the demo limit are unlocked.
                if (GConst.UNLOCK_ORDER[i] != PlayerType.CharacterType.Bull
                    && GConst.UNLOCK_ORDER[i] != PlayerType.CharacterType.Health
                    && GConst.UNLOCK_ORDER[i] != PlayerType.CharacterType.PerkSlots)
                {
                    if (!GConst.DemoModeCharacters || i < GConst.DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX)
                    {
                        gc.UnlockedCharacterIndex = (int)GConst.UNLOCK_ORDER[i];

                        string levelKey = "CharacterUnlocked" + GConst.UNLOCK_ORDER[i];
                        prefsKeeper.SetValueCSPM(levelKey, true);
                        prefsKeeper.SetCharacterUnlock(levelKey, true);

                        // for shop
                        ToolsFun.GetInstance().SetPlayerUnLock(GConst.UNLOCK_ORDER[i], true);

                        // Adding to unlockedCharacters makes the type available to
                        // GetNewRandomCharacterType, and UnlockedCharacterIndex forces it on the
                        // next pickup.
                        gc.playerController.unlockedCharacters.Add(GConst.UNLOCK_ORDER[i]);
                    }
                }

                //New character unlocked
                if (GConst.UNLOCK_ORDER[i] < PlayerType.CharacterType.Bull) //showCards are local and NOT created for the bull, the health perk, ... etc.
                {
                    Texture normalResource = ResourceLoader.LoadCharacterTexture(GConst.UNLOCK_ORDER[i], false);
                    Texture grayResource = ResourceLoader.LoadCharacterTexture(GConst.UNLOCK_ORDER[i], true);

                    // Missing textures only log an error and skip the popup; the unlock itself has
                    // already been saved.
                    if (grayResource == null || normalResource == null)
                    {
                        DebugMuffin.LogError("Resource textures not found for character images, for: " + GConst.UNLOCK_ORDER[i]);
                    }
                    else
                    {
                        // The unlock popup is queued only while GetBuyState(0, 0) returns 0.
                        int hasReachedLastTipLength = ToolsFun.GetInstance().GetBuyState(0, 0);

                        if (hasReachedLastTipLength == 0)
                        {
                            string unlockResult = Language.Instance.GetText("CHARACTER_NAME_" + (int)GConst.UNLOCK_ORDER[i]) + " "
                                + Language.Instance.GetText("UNLOCKED");
                            bool showDescription = true;
                            // Past the demo limit, the card shows without description or unlock
                            // text.
                            if (GConst.DemoModeCharacters && i >= GConst.DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX)
                            {
                                showDescription = false;
                                unlockResult = string.Empty;
                            }

                            gc.popUpSystem.AddCharacterUnlockWithDescriptionMessage(normalResource,
                                (int)GConst.UNLOCK_ORDER[i],
                                grayResource, 
                                Language.Instance.GetText("CHARACTER_DESCRIPTION_" + (int)GConst.UNLOCK_ORDER[i]),
                                unlockResult, 
                                new EventHandler(OnPopUpHideOnClickClicked),
                                gc.popUpSystem.popupWithThumbAndDescription,
                                gc.popUpSystem.soundUnlock,
                                showDescription);
                        }
                    }
                }
            }
        }
        // Shows every popup queued during this pickup in one pass.
        gc.popUpSystem.ShowAllMessages();
    }
	
    /// <summary>
    /// Passes null sender and args to the base handler.
    /// </summary>
    public override void OnPopUpHideOnClickClicked(object sender, System.EventArgs args)
	{
		Debug.Log("SingleLayer OnPopUpHideOnClickClicked popup ui");
        base.OnPopUpHideOnClickClicked(null, null);

		
	}

	/// <summary>
	/// After closing the level-unlock popup, it opens the unlock-game screen if the unlocked level
	/// is index 4, m_showVipState is set and the game is not fully unlocked.
	/// </summary>
	public virtual void LevelThreeUnloclTip(object sender, System.EventArgs args)
	{
		bool unlockAll = ToolsFun.GetInstance().GetUnLockGame();
		
		OnPopUpHideOnClickClicked(null, null);
		int unlockedLevel = gc.LEVEL_ACTUALLY_LOADED + 1;
		PurchaseAndroid.getInstance().getTanChuangState();
		bool isshowme = PurchaseAndroid.m_showVipState;
        if (unlockedLevel == 4 && isshowme && !unlockAll)
        {
            gc.ShowUnLockGame();
            
        }
	}
	/// <summary>
	/// Completes a fire respawn: moves the player to the respawn point and restarts the 1-second
	/// GodModeTimer so that the player is briefly immune.
	/// </summary>
	public override void OnPlayerControllerSurvivedFire(PlayerController aPlayerController, Vector3 respawnPosition)
    {
		DebugMuffin.Log("OnPlayerControllerSurvivedFire!!");
		aPlayerController.XForm.position = respawnPosition;
        aPlayerController.StopCoroutine("GodModeTimer");
        aPlayerController.StartCoroutine("GodModeTimer", 1.0f);
    }
	#endregion

	#region Beanstalk

	public override void SpawnLevelModule()
	{
		// Level modules are not spawned by this class; the call only logs a warning.
		DebugMuffin.LogWarning("SInglePlayerBeanstalk not loaded!!");
	}

	#endregion

	#region GameModeSpecific

	protected override void InitializeGamePlayController(LevelSetUp aLevelSetUp)
	{
		base.InitializeGamePlayController(aLevelSetUp);

		// Instance is set after the base initialization, so the static accessor is usable once the
		// level setup has run.
		Instance = this;

        if (aLevelSetUp.ropeOverPit)
        {
	        // The rope over the pit is shown only in the tutorial and is kept so that ending the
	        // tutorial can hide it.
	        if (TutorialMode)
	        {
                aLevelSetUp.ropeOverPit.gameObject.SetActive(true);
            }
	        else
	        {
	            aLevelSetUp.ropeOverPit.gameObject.SetActive(false);
	        }
            ropeOverPit = aLevelSetUp.ropeOverPit;
        }
	}

	#endregion

	#region characterUpgradeMenu


	public override void OnCharacterUpgradeMenuPressed(PauseMenuController pauseMenuController)
	{
        // A visible popup is closed instead of opening the upgrade menu.
        if (gc.popUpSystem.IsShowingMessage)
        {
            gc.popUpSystem.HidePopUpMessage();
        }
        else
        {
            pauseMenuController.ShowCharacterUpgradeMenu(true);
            // In the tutorial, unspent level-up points request message 7 as the upgrade menu
            // opens.
            if (TutorialMode && prefsKeeper.LevelUpPoints > 0)
            {
                CheckAndShowTutorialMessage(7);
            }
		    pauseMenuController.HidePerkSelectionMenu();

		    pauseMenuController.ShowPauseMenu(false);
		    pauseMenuController.scrollListCamera.gameObject.SetActive(true);
        }
		// ShowCP(true) is called on every press, whether or not a popup was closed.
		PurchaseAndroid.getInstance().ShowCP(true);
	}
	#endregion

	public override void OnPlayerHasAwaken(PlayerController playerController)
	{
        // Each awakened player is added with no duplicate check.
        enemyTargets.Add(playerController);
    }

    public override List<PlayerController> EnemyTargets
	{
        get { return enemyTargets; }
    }

	#region privates

    protected override string GetMuffinCountText()
    {
        // Single player reports a fixed "0" here.
        return "0";
    }

	#endregion
	#region onclickhandlers
	public override void OnButtonBackToMenuPressed()
	{
        if (gc.popUpSystem.IsShowingMessage)
        {
            gc.popUpSystem.HidePopUpMessage();
            return;
        }
        // Debug stats add this session's minutes to the per-level "time" key that AnalyticsLog
        // reads.
        if (DebugMuffin.StatsDebugEnabled())
        {
            var key = "time" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1);
            var value = PrefsWriter.GetValue<float>(key, 0);
            PrefsWriter.SetValue(key, Time.timeSinceLevelLoad/60f + value);
        }

        // Restores the time scale that pausing set to 0, so the menu scene does not load frozen.
        Time.timeScale = 1f;
	    gc.pauseMenuController.WritePerksToPrefs();
	    if (gc.currCamera)
	    {
            prefsKeeper.SetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
	    }
		ApplicationTools.LoadLevelMainMenu(true);
	}

    public override void OnBananaHitPlayer(PlayerController playerController, BoomerangScript boomerangScript)
    {
        AudioUtils.StopLoopingSound(boomerangScript.GetComponent<AudioSource>(), boomerangScript.spinSound);
        // The hit-effect direction flag depends on the boomerang's side: a boomerang left of the
        // player passes true, otherwise false.
        if (boomerangScript.transform.position.x - playerController.XForm.position.x < 0)
        {
            Instantiator.Instance.SpawnStarsHitEffect(playerController.XForm.position + Vector3.up, true);
        }
        else
        {
            Instantiator.Instance.SpawnStarsHitEffect(playerController.XForm.position + Vector3.up, false);
        }
        playerController.Stun();
    }

    public override void OnPumkinHitPlayer(PlayerController playerController, Pumpkin pumpkinScript)
    {
        // Same side rule as the banana hit, with the pumpkin's position.
        if (pumpkinScript.transform.position.x - playerController.XForm.position.x < 0)
        {
            Instantiator.Instance.SpawnStarsHitEffect(playerController.XForm.position + Vector3.up, true);
        }
        else
        {
            Instantiator.Instance.SpawnStarsHitEffect(playerController.XForm.position + Vector3.up, false);
        }
        playerController.Stun();
    }

	public override void OnHidePopUpMessage(PopUpSystem popUpSystem)
	{
        if (popUpSystem.ShowingMessage)
        {
            // Events are cleared before the window scales to zero, so its buttons stop reacting
            // during the fade. iTween then calls OnCompleteFadeOut on the popup system.
            popUpSystem.WindowCurrentlyShowing.ClearAllEvents();
            iTween.ScaleTo(popUpSystem.WindowCurrentlyShowing.gameObject, Vector3.zero, popUpSystem.fadeTime, true, popUpSystem.gameObject, "OnCompleteFadeOut");
        }
	}
	
	public override void OnbuttonQuitYesPressed(object sender, EventArgs ea)
	{
		// Debug stats record playtime the same way as the back-to-menu button.
		if (DebugMuffin.StatsDebugEnabled())
		{
			var key = "time" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1);
			var value = PrefsWriter.GetValue<float>(key, 0);
			PrefsWriter.SetValue(key, Time.timeSinceLevelLoad/60f + value);
		}

		gc.pauseMenuController.WritePerksToPrefs();
        if (gc.currCamera)
        {
            prefsKeeper.SetValueCSPM("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
        }
		ApplicationTools.LoadLevelMainMenu(false);

	}


	#endregion
    /// <summary>
    /// The flying enemy's update coroutine runs on the enemy itself, so it stops when that object
    /// is disabled.
    /// </summary>
    public override void OnFlyEnabled(EnemyFlying enemyFlying)
    {
        enemyFlying.StartCoroutine(enemyFlying.UpdateCR());
    }

    public override void UpdateCharacterLevels(PlayerController playerController)
    {
        playerController.UpdateCharacterLevelsLocal();
    }

    public override void OnUpdateRageProgressBar(float value, Bull aBull)
    {
        gc.RageProgressBar.UpdateProgressBar(value);
    }

    public override IEnumerator OnBlinkOneRound(Bull bull, float blinkLength)
    {
        yield return bull.StartCoroutine(bull.BlinkOneRoundSimple(blinkLength));
    }
    public PlayerType.CharacterType GetNewRandomCharacterType(PlayerController aPC)
    {
        // Works on a copy so that removing candidates does not touch the player's real unlock
        // list. With no fresh unlock (-1), it removes the current character, or the Bull's held
        // character, and picks uniformly. E.g. unlocked A, B, C with B current picks A or C. With
        // one unlocked character, index 0 returns it. A fresh unlock is returned directly.
        List<PlayerType.CharacterType> unlockedCharacters = new List<PlayerType.CharacterType>(gc.playerController.unlockedCharacters);
		if (gc.UnlockedCharacterIndex == -1)
		{
			int randomCharIndex = 0;
			if (gc.playerController.unlockedCharacters.Count > 1)
			{
				if (aPC.CurrentPlayerCharacterType != PlayerType.CharacterType.Bull)
				{
					unlockedCharacters.Remove(aPC.CurrentPlayerCharacterType);
					randomCharIndex = UnityEngine.Random.Range(0, unlockedCharacters.Count);
				}
				else
				{
					//The unlocked character that's on hold must NOT be considered
					unlockedCharacters.Remove(((Bull)(aPC.CurrentPlayerType)).PreviousPlayerCharacterType);
					randomCharIndex = UnityEngine.Random.Range(0, unlockedCharacters.Count);
				}
			}
			return unlockedCharacters[randomCharIndex];
		}
		else // character selecteD from CP
		{
			return (PlayerType.CharacterType)gc.UnlockedCharacterIndex;
		}
    }

    public override bool ShouldNOTSpawnNewEnemies()
    {
        // Enemies stop spawning while the player object is inactive, e.g. during the perk menu
        // after DeactivateEnemies.
        return !gc.playerController.gameObject.activeInHierarchy;
    }

    public override void OnLavaBallExplode(EnemyLavaBall enemyLavaBall)
    {
        // A dead lava ball, or one without a fragments object, explodes into nothing. Otherwise
        // the fragments take its position, rotation and current velocity.
        if (!enemyLavaBall.IsDead && enemyLavaBall.fragmentsBouncer != null)
        {
            enemyLavaBall.fragmentsBouncer.transform.position = enemyLavaBall.XForm.position;
            enemyLavaBall.fragmentsBouncer.transform.rotation = enemyLavaBall.XForm.rotation;
            enemyLavaBall.fragmentsBouncer.gameObject.SetActive(true);
            enemyLavaBall.fragmentsBouncer.ExplodeFragments(enemyLavaBall.CharacterController.velocity);
        }
    }

    public override void OnPlayerEnterPortal(PlayerController pc, Portal portal)
    {
        // The entered portal and every portal in the level start their deactivation timers; the
        // player then moves to the destination portal with 1 second of immunity.
        portal.StartDeactivationTimer();
        foreach (Portal item in GamePlayController.Instance.Portals)
        {
            item.StartDeactivationTimer();
        }
        Portal destinationPortal = portal.destinationPortal;
        pc.transform.position = destinationPortal.transform.position;
        //give pc immunity for a short time
        
        pc.StopCoroutine("GodModeTimer");
        pc.StartCoroutine("GodModeTimer", 1.0f);
    }

    public override void OnPlayerEnterChimney(PlayerController pc)
    {
        // The chimney teleport keeps the player's own z and copies only x and y from the teleport
        // point, then grants 1 second of immunity.
        if (gc.PlayerTeleportPoint)
        {
            pc.transform.position = new Vector3(gc.PlayerTeleportPoint.transform.position.x, gc.PlayerTeleportPoint.transform.position.y, pc.transform.position.z);
            pc.StopCoroutine("GodModeTimer");
            pc.StartCoroutine("GodModeTimer", 1.0f);
        }
        if (gc.DoorAnimation)
        {
            // The door animation is rewound before playing, and the slam sound is scheduled 1
            // second later at the door's position.
            gc.DoorAnimation["Take 001"].time = 0;
            gc.DoorAnimation.Play();
            if (gc.SoundDoorSlam)
            {
                StartCoroutine(PlaySoundDelayed(1, gc.SoundDoorSlam, gc.DoorAnimation.transform.position));
            }
        }
    }

    public override void OnPlayerTouchedGift(PlayerController aPc, SantaGiftScript gift)
    {
        // The player becomes the gift's carrier: the gift is hidden and parented at the player's
        // origin, the sack is shown and the lights blink. OnPlayerDied later hides the sack.
        gift.SetCarrier(aPc);
        StopCoroutine("BlinkLights");
        StartCoroutine("BlinkLights");
        gift.MakeInvisible(true);
        gift.transform.parent = aPc.transform;
        gift.transform.localPosition = Vector3.zero;
        aPc.ShowSantaSack(true);
    }

    public override bool IsPlayerInSuddenDeathZone()
    {
        // Single player has no sudden-death zone.
        return false;
    }
}
