/*
 * Abstract base for the game's modes, kept on a MonoBehaviour so that it can run coroutines.
 * OnLevelSetupReady captures the controller and instantiator singletons and creates a new
 * PrefsKeeper. Everything that uses gc or inst, RestartLevel included, needs that call first.
 * RestartLevel resets the counters, UI, music, muffins and chimney for a new run, then starts the
 * players' coroutine and, once only, enemy spawning. The abstract members are the mode's answers
 * to gameplay events and UI actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseGameMode : MonoBehaviour
{
	/// <summary>
	/// Indexed by prestige level, from 0 to 4. MainMenuScene also builds one button per title from
	/// this array.
	/// </summary>
	public static readonly string[] PRESTIGE_MODE_TITLES = new string[] { "Boy", "Prince", "King", "Dark Lord", "Emperor" };

	protected GamePlayController gc;

	protected Instantiator inst;

	protected PrefsKeeper prefsKeeper;

	protected bool inSlowDownByPerk;

	/// <summary>
	/// RestartLevel sets this and the two counters below back to zero.
	/// </summary>
	public int KillCount { get; set; }

	public int MuffinsGatheredWithoutEnemyDead { get; set; }

	public int MuffinsGatheredWithoutEnemyKill { get; set; }

	public abstract List<PlayerController> EnemyTargets { get; }

	public abstract float HeightReached { get; set; }

	public abstract int MuffinsGathered { get; set; }

	public abstract int MuffinsGatheredToChangeFormation { get; }

	public abstract int XpGathered { get; set; }

	protected virtual void InitializeGamePlayController(LevelSetUp aLevelSetUp)
	{
		// Taken from the singletons at setup, so they point at whichever instances exist when the
		// level is set up.
		this.gc = GamePlayController.Instance;
		this.inst = Instantiator.Instance;
		this.prefsKeeper = new PrefsKeeper();
	}

	public virtual void OnLevelSetupReady(LevelSetUp aLevelSetUp)
	{
		// Overrides of InitializeGamePlayController run from here, so a subclass can extend setup
		// without replacing this entry point.
		this.InitializeGamePlayController(aLevelSetUp);
	}

	/// <summary>
	/// Starts a new run: menus closed, perk button back, counters cleared, muffins cleared, chimney
	/// open, players placed, enemies spawning.
	/// </summary>
	protected virtual void RestartLevel()
	{
		// Restores normal speed, so a run restarted from a paused or slowed state does not stay
		// paused or slowed.
		Time.timeScale = 1f;
		this.XpGathered = 0;
		this.MuffinsGathered = 0;
		this.KillCount = 0;
		this.MuffinsGatheredWithoutEnemyDead = 0;
		this.MuffinsGatheredWithoutEnemyKill = 0;
		this.gc.pauseMenuController.HidePerkSelectionMenu();
		this.gc.pauseMenuController.ShowPauseMenu(false);
		this.gc.pauseMenuController.ShowCharacterUpgradeMenu(false);
		this.gc.pauseMenuController.pauseCamera.enabled = false;
		this.gc.pauseMenuController.mainCameraGrayscaleEffect.enabled = false;
		this.gc.currCamera.EnterPauseMenu(false);
		this.gc.ShowGamePlayGUI(true);
		this.gc.inputController.SetPerkButtonActive(true);
		this.ShowGUI();
		this.UpdateInGameMuffinCount();
		this.gc.musicManager.StartMusic();
		// The music coroutine is stopped by name before it is started again, so only one fade
		// runs. A stop by name only reaches coroutines that were started by name, as here.
		this.gc.musicManager.StopCoroutine("FadeGameplayMusic");
		this.gc.musicManager.StartCoroutine("FadeGameplayMusic", true);
		// FindObjectsOfType returns only active muffins, so only the ones in play go back to the
		// instantiator, each by its pool index.
		foreach (MuffinScript muffin in FindObjectsOfType<MuffinScript>())
		{
			this.inst.DeactivateMuffin(muffin.PoolIndex);
		}
		this.ChangeChimneyState(true);
		this.StartCoroutine(this.InitPlayers());
		// Enemy spawning is started only if the instantiator reports it has not started, so
		// restarting a run does not begin a second spawn.
		if (!this.inst.StartedSpawningEnemies)
		{
			this.StartSpawningEnemies();
		}
	}

	public virtual void OnPopUpHideOnClickClicked(object sender, EventArgs args)
	{
		this.gc.popUpSystem.HidePopUpMessage();
	}

	public void InitializeMusicManager()
	{
		this.gc.musicManager.StartMusic();
		this.gc.musicManager.StopCoroutine("FadeGameplayMusic");
		this.gc.musicManager.StartCoroutine("FadeGameplayMusic", false);
	}

	public void StartSpawningMuffins()
	{
		// Stopping first means repeated calls leave a single SpawnFirstMuffin running.
		this.StopCoroutine("SpawnFirstMuffin");
		this.StartCoroutine("SpawnFirstMuffin");
	}

	public void AchievementsCheck()
	{
		Debug.Log("Achievements: " + this.KillCount + " kills, " + this.MuffinsGatheredWithoutEnemyDead + " muffins without a death");
	}

	/// <summary>
	/// Opens or closes the chimney's entrance on the Christmas level: open at the start of a run and
	/// while the gift's lights blink, closed once a muffin is taken and on death.
	/// </summary>
	public void ChangeChimneyState(bool open)
	{
		// gc.Chimney is assigned only on the Christmas level, so in every other level this does
		// nothing.
		if (this.gc.Chimney)
		{
			this.gc.Chimney.SetActive(open);
		}
	}

	public IEnumerator PlaySoundDelayed(float delay, AudioClip clip, Vector3 position)
	{
		// WaitForSeconds counts scaled time, so a slowed timeScale lengthens the delay.
		yield return new WaitForSeconds(delay);
		AudioUtils.PlayClipAtPoint(clip, position);
	}

	protected IEnumerator BlinkLights()
	{
		// The chimney opens before the blinking starts, even on levels that have no lights.
		this.ChangeChimneyState(true);
		if (this.gc.lights)
		{
			for (int i = 0; i < 6; i++)
			{
				// Six steps of 0.25 s give off, on, off, on, off, on, so the lights end lit after
				// 1.5 s.
				this.gc.lights.SetActive(i % 2 == 1);
				yield return new WaitForSeconds(0.25f);
			}
		}
	}

	public string CurrentPrestigeModeTitle()
	{
		// Clamping keeps any level inside the five titles: level 7 gives "Emperor" and a negative
		// level gives "Boy".
		return PRESTIGE_MODE_TITLES[Mathf.Clamp(this.gc.playerController.PrestigeModeLevel, 0, 4)];
	}

	public string NextPrestigeModeTitle()
	{
		// At the top level the next title equals the current one: level 4 gives index 5, which is
		// clamped back to 4.
		return PRESTIGE_MODE_TITLES[Mathf.Clamp(this.gc.playerController.PrestigeModeLevel + 1, 0, 4)];
	}

	public abstract void ChangeGameSpeed(float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk, int playerID = 0);

	protected abstract IEnumerator ChangeGameSpeedCR(float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk);

	public abstract void ChangeRoleByTpye(PlayerController aPC, PlayerType.CharacterType roleType);

	protected abstract void DeactivateEnemies();

	protected abstract string GetMuffinCountText();

	public abstract Vector3 GetValidMuffinSpawnPosition();

	public abstract void InitializePerks();

	protected abstract IEnumerator InitPlayers();

	public abstract bool IsPlayerInSuddenDeathZone();

	public abstract void OnBananaHitPlayer(PlayerController playerController, BoomerangScript boomerangScript);

	public abstract IEnumerator OnBlinkOneRound(Bull bull, float blinkLength);

	public abstract void OnButtonBackToMenuPressed();

	public abstract void OnButtonForceDisconnectPressed(object sender, EventArgs ea);

	public abstract void OnButtonPausePressed(object sender, EventArgs ea);

	public abstract void OnbuttonQuitYesPressed(object sender, EventArgs ea);

	public abstract void OnButtonRestartPressed();

	public abstract void OnChangeRoleButtonPressed(PlayerController aPC);

	public abstract void OnCharacterUpgradeMenuPressed(PauseMenuController pauseMenuController);

	public abstract void OnEnemyDeactivated(EnemyModel enemyModel);

	public abstract void OnEnemyFallThroughHole(EnemyModel aEnemy);

	public abstract void OnEnemyHitCollider(EnemyModel enemyModel, int newDir);

	public abstract void OnEnemyInRageMode(int enemyType, int poolIndex);

	public abstract void OnEnemyKilled(bool mustDeactivate, PlayerController pc, EnemyModel aEnemy);

	public abstract void OnEnemyReceivedFatalDamage(EnemyModel enemyModel, WeaponTable.AttackInfo sendData);

	public abstract void OnFinishedUpdatingXPBar(PauseMenuController pauseMenuController, int displayPlayerLevel);

	public abstract void OnFlyEnabled(EnemyFlying enemyFlying);

	public abstract void OnFreezeEnemy(EnemyModel enemy, float frostLength, PlayerController owner);

	public abstract void OnGodModeTimer(PlayerController player);

	public abstract void OnHidePopUpMessage(PopUpSystem popUpSystem);

	public abstract void OnInstantiatorSpawnedEnemy(int enemyType, int enemyPoolIndex, int spawnPointIndex, bool angryEnemy);

	public abstract void OnLavaBallExplode(EnemyLavaBall enemyLavaBall);

	public abstract void OnLavaBossKilled();

	public abstract void OnMineExploded(PlayerController ownerID, int PoolIndex);

	public abstract void OnMuffinFallThroughHole(MuffinScript muffinScript);

	public abstract void OnNetworkSyncScriptAwake(MonoBehaviour networkPlayerSync);

	public abstract void OnPlayerChangeWeapon(int newCharacterType, int playerID);

	public abstract void OnPlayerControllerSurvivedFire(PlayerController aPlayerController, Vector3 respawnPosition);

	public abstract void OnPlayerDied(PlayerController aPC);

	public abstract void OnPlayerEnterChimney(PlayerController pc);

	public abstract void OnPlayerEnterPortal(PlayerController pc, Portal portal);

	public abstract void OnPlayerFallThroughHole(PlayerController aPlayerController, Vector3 respawnPosition);

	public abstract void OnPlayerHasAwaken(PlayerController playerController);

	public abstract void OnPlayerHitByEnemy(EnemyModel aEnemy, PlayerController aPC);

	public abstract void OnPlayerShootHeavyWeapon(PlayerController aPlayer, Vector2 shakeData);

	public abstract void OnPlayerStun(int playerID);

	public abstract void OnPlayerTouchedGift(PlayerController aPc, SantaGiftScript gift);

	public abstract void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin);

	public abstract void OnPlayerTurnEdgesRedForImmunity(float injuryImmunityTime, int playerId);

	public abstract void OnPumkinHitPlayer(PlayerController playerController, Pumpkin pumpkinScript);

	public abstract void OnPumpkinHitCollider(Pumpkin pumpkin, float p);

	public abstract void OnShakeCameraVertical(PlayerController aPlayer, Vector2 shakeData);

	public abstract void OnSpawnIceWall(Vector3 position, int characterLvl, PlayerController owner);

	public abstract void OnUpdateRageProgressBar(float value, Bull aBull);

	public abstract void ReadyToStartLevel();

	public abstract bool ShouldNOTSpawnNewEnemies();

	public abstract void ShowGUI();

	public abstract void ShowPerkSelectionMenu();

	public abstract void ShowRoleChoice();

	protected abstract IEnumerator SpawnFirstMuffin();

	public abstract void SpawnLevelModule();

	public abstract void StartSpawningEnemies();

	public abstract void UpdateCharacterLevels(PlayerController playerController);

	public abstract void UpdateInGameMuffinCount();

	protected abstract IEnumerator WaitToLoadPlayersCoroutine();
}
