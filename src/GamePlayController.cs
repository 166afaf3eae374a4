/*
 * Controls the gameplay scene and exposes itself and the active game mode through static fields
 * that other code reads. Awake records the level index stored by ToolsFun and adds a SinglePlayer
 * component as Handler. Start then wires each button's clicked event to that handler, so Awake has
 * to run first. Most button actions are forwarded to Handler. The perk button also restarts a
 * timer that re-enables it once the slowdown ends. Unlock lists are rebuilt from ToolsFun's saved
 * flags, and the enemy animation speed is kept here together with a flag that records whether a
 * perk caused the slowdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayController : MonoBehaviour
{
	public static GamePlayController Instance;

	public static BaseGameMode Handler;

	public int LEVEL_ACTUALLY_LOADED;

	public PrefsKeeper PrefKeeper = new PrefsKeeper();

	public PlayerController playerController;

	public Transform[] playerSpawnPositions;

	public PauseMenuController pauseMenuController;

	public PopUpSystem popUpSystem;

	public MusicManager musicManager;

	public CameraController currCamera;

	public InputController inputController;

	public TutorialGUIManager TutorialGUIManager;

	public LoadingScreen LoadingScreenObject;

	public AudioSource oldLadyAudioSource;

	public int MaxEnemiesAtATime = 6;

	public GameObject gamePlayGUI;

	public CustomText inGameMuffinCount;

	public GameObject inGameMuffinIcon;

	public GameObject inGameMuffinIconBlue;

	public GameObject highscoreMuffinIcon;

	public Material[] muffinIconMaterials;

	public Material[] levelThumbsMaterials;

	public GameObject[] playerLivesUI;

	public Vector3 initialPlayerLivesParentPosition;

	public Transform playerRadarDotTransform;

	public Transform enemyRadarDotTransform;

	public Transform enemyLargeRadarDotTransform;

	public Transform muffinRadarDotTransform;

	public RageProgressBar RageProgressBar;

	public GameObject unLockGameObject;

	public GameObject itemTutor1;

	public List<Portal> Portals = new List<Portal>();

	public GameObject Chimney;

	public GameObject PlayerTeleportPoint;

	public Animation DoorAnimation;

	public AudioClip SoundDoorSlam;

	public Animation SantaIsComingAnime;

	public AudioClip SoundSantaIsComing;

	public GameObject lights;

	public DraculaController Dracula;

	public DiabloController Diablo;

	public LevelModuleController LevelModuleController;

	public Button buttonPause;

	public Button buttonBackToMenu;

	public Button buttonQuitYes;

	public Button buttonRestart;

	public Button buttonUpgradeMenu;

	public Button buttonPerk;

	public Button buttonChangeRole;

	public Button buttonNextLevel;

	public Button buttonForceDisconnect;

	public float perkSlowdownTime = 5f;

	public float perkEnemySlowSpeed = 0.5f;

	/// <summary>
	/// The animation speed every enemy plays at; SetGlobalEnemyAnimationSpeed changes it.
	/// </summary>
	public float globalEnemyAnimationSpeed = 1f;

	public bool enemiesSlowedByPerk;

	public int UnlockedCharacterIndex = -1;

	public bool ChristmasLevelLoaded
	{
		get
		{
			return this.LEVEL_ACTUALLY_LOADED == (int)GConst.Level.Level_Christmas;
		}
	}

	public bool HaloweenLevelLoaded
	{
		get
		{
			return this.LEVEL_ACTUALLY_LOADED == (int)GConst.Level.Level_Halloween;
		}
	}

	public bool BeanStalkLevelLoaded
	{
		get
		{
			return this.LEVEL_ACTUALLY_LOADED == (int)GConst.Level.Level_Beanstalk;
		}
	}

	public bool InPauseMenu
	{
		get
		{
			return this.pauseMenuController.pauseMenu.activeSelf || this.pauseMenuController.perkSelectionMenu.activeSelf
				|| this.pauseMenuController.characterUpgradeMenu.activeSelf;
		}
	}

	/// <summary>
	/// The song-bing count: each one spent keeps the current character on a muffin.
	/// </summary>
	public int StopCount
	{
		get
		{
			return ToolsFun.GetInstance().GetSongBing();
		}
		set
		{
			ToolsFun.GetInstance().SetSongBing(value);
		}
	}

	private void Awake()
	{
		// Instance is overwritten on every Awake, so only the controller that woke most recently
		// can be reached statically.
		Instance = this;
		this.LEVEL_ACTUALLY_LOADED = ToolsFun.GetInstance().GetCurLevelIndex();
		// Handler is assigned in Awake rather than Start, so any Start on an object present at
		// scene load, such as LevelSetUp's, finds it already set.
		Handler = this.gameObject.AddComponent<SinglePlayer>();
	}

	private void Start()
	{
		// Awake added a SinglePlayer, so this cast succeeds unless Handler was replaced in
		// between; the next-level lambda needs the concrete type.
		SinglePlayer singlePlayer = Handler as SinglePlayer;
		this.buttonPause.clicked += new EventHandler(Handler.OnButtonPausePressed);
		// The lambdas adapt the EventHandler signature to handler methods that take no arguments
		// or take other arguments.
		this.buttonBackToMenu.clicked += (sender, args) => Handler.OnButtonBackToMenuPressed();
		this.buttonQuitYes.clicked += new EventHandler(Handler.OnbuttonQuitYesPressed);
		this.buttonRestart.clicked += (sender, args) => Handler.OnButtonRestartPressed();
		this.buttonUpgradeMenu.clicked += (sender, args) => Handler.OnCharacterUpgradeMenuPressed(this.pauseMenuController);
		this.buttonPerk.clicked += new EventHandler(this.OnButtonPerkPressed);
		this.buttonChangeRole.clicked += (sender, args) => Handler.OnChangeRoleButtonPressed(this.playerController);
		this.buttonNextLevel.clicked += (sender, args) => singlePlayer.ToNextLevel();
		this.buttonForceDisconnect.clicked += new EventHandler(Handler.OnButtonForceDisconnectPressed);
	}

	private void OnButtonPerkPressed(object sender, EventArgs args)
	{
		Handler.ChangeGameSpeed(this.perkSlowdownTime, this.perkEnemySlowSpeed, true);
		// Stopping by name first means a second press restarts the wait instead of running two
		// timers; the string overload only stops coroutines started by name, as on the next line.
		this.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
		this.StartCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
	}

	/// <summary>
	/// Re-enables the perk button after perkSlowdownTime seconds, 5 by default, which matches the
	/// slowdown length passed to ChangeGameSpeed.
	/// </summary>
	private IEnumerator DisplayPerkButtonWhenSlowdownIsAvailableAgain()
	{
		yield return new WaitForSeconds(this.perkSlowdownTime);
		this.inputController.SetPerkButtonActive(true);
	}

	public void ChangeRoleByType(PlayerType.CharacterType type)
	{
		Handler.ChangeRoleByTpye(this.playerController, type);
	}

	public void ShowUnLockGame()
	{
		this.unLockGameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the character guide while its step is not done yet.
	/// </summary>
	public void ShowItemTutor1()
	{
		// A guide state of 1 shows the tutor object; any other value leaves it as it is.
		if (ToolsFun.GetInstance().GetGuideItemState(0) == 1)
		{
			this.itemTutor1.SetActive(true);
		}
	}

	public void CheckIfBullUnlocked(int muffins)
	{
		// Unlocks the Bull only when the count equals its requirement exactly: with a requirement
		// of 30, a count of 30 unlocks it, but a jump from 29 to 31 does not.
		if (muffins == this.pauseMenuController.characterUpgradeMenus[(int)PlayerType.CharacterType.Bull].muffinsRequiredToUnlock)
		{
			ToolsFun.GetInstance().SetPlayerUnLock(PlayerType.CharacterType.Bull, true);
		}
	}

	public void SetPrefsForLocalUnlockedCharacters()
	{
		// The starter unlocks are saved before the list is cleared and rebuilt from the saved
		// unlock flags.
		ToolsFun.GetInstance().SaveStartersUnLock();
		this.playerController.unlockedCharacters.Clear();
		foreach (PlayerType.CharacterType type in GConst.UNLOCK_ORDER)
		{
			// Bull, Health and PerkSlots stay out of the selectable list even when unlocked; the
			// others are added in UNLOCK_ORDER, so Knight comes before Archer.
			if (type != PlayerType.CharacterType.Bull && type != PlayerType.CharacterType.Health && type != PlayerType.CharacterType.PerkSlots
				&& ToolsFun.GetInstance().GetPlayerUnLock(type))
			{
				this.playerController.unlockedCharacters.Add(type);
			}
		}
	}

	public Vector3 GetRndSpawnPosition()
	{
		// Range with int arguments excludes its maximum, so any index from 0 to Length - 1 can be
		// picked; an empty array makes the indexing throw.
		return this.playerSpawnPositions[UnityEngine.Random.Range(0, this.playerSpawnPositions.Length)].position;
	}

	public void SetGlobalEnemyAnimationSpeed(float speed, bool byPerk)
	{
		this.globalEnemyAnimationSpeed = speed;
		// The perk flag is set only by a perk-requested slowdown, and any speed of 1 or more
		// clears it: (0.5, true) sets it, while (1, true) or (0.5, false) clears it.
		this.enemiesSlowedByPerk = byPerk && speed < 1f;
	}

	public void ShowGamePlayGUI(bool show)
	{
		this.gamePlayGUI.SetActive(show);
	}
}
