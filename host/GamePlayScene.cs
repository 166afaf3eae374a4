/*
 * Builds the GamePlay scene for the level index that ToolsFun reports, and wires every part into
 * GamePlayController's fields as it goes. The level is read first because the tutorial rope and
 * the final switch add objects only for the levels that use them. The player gets one inactive
 * child per character type and is then registered with EngineLoop.MakePrefab. The camera is made
 * before BuildPauseMenu, which parents its grayscale camera under gc.currCamera. BuildPauseMenu
 * and BuildPopUps write into the same controller they are given.
 */
using System;
using UnityEngine;
using static SceneParts;

/// <summary>
/// Builds the "GamePlay" scene of the level GamePlayController loads, as its scene file would: objects, components and the
/// references between them, with the level's own features only in the levels that have them.
/// </summary>
public static class GamePlayScene
{
	public static void Build()
	{
		// Read before anything is built, because the tutorial check and the level switch below
		// both depend on it.
		int level = ToolsFun.GetInstance().GetCurLevelIndex();
		GamePlayController gc = Make("GamePlayController", null).AddComponent<GamePlayController>();
		// There are two spawn points, one for each player slot, at x = -2 and x = 2.
		gc.playerSpawnPositions = new Transform[] { Make("PlayerSpawn0", null).transform, Make("PlayerSpawn1", null).transform };
		gc.playerSpawnPositions[0].position = new Vector3(-2f, 0f, 0f);
		gc.playerSpawnPositions[1].position = new Vector3(2f, 0f, 0f);

		GameObject player = Make("Player", null);
		Make("Weapon", player.transform).AddComponent<BoxCollider>();
		// The loop runs through every value from 0 up to and including Bull, so each of those
		// character types gets its own child object.
		for (int i = 0; i <= (int)PlayerType.CharacterType.Bull; i++)
		{
			PlayerType.CharacterType type = (PlayerType.CharacterType)i;
			// SnowMan and Bull get their own component types and every other value gets a plain
			// PlayerType. Each child is built inactive.
			PlayerType character = (PlayerType)Make(type.ToString(), player.transform, false).AddComponent(type == PlayerType.CharacterType.SnowMan ? typeof(SnowMan) : type == PlayerType.CharacterType.Bull ? typeof(Bull) : typeof(PlayerType));
			character.PlayerCharacterType = type;
			// A clip of 4410 samples at 44100 Hz lasts 0.1 s. The same sizing rule gives the
			// lengths of the other clips in this file.
			character.soundAppear = AudioClip.Create(type + "Appear", 4410, 1, 44100, false);
		}
		gc.playerController = player.AddComponent<PlayerController>();
		// Registered only after all character children and the PlayerController are on the object,
		// so whatever EngineLoop keeps from it includes them.
		EngineLoop.MakePrefab(player);

		Transform instantiator = Make("Instantiator", null).transform;
		instantiator.gameObject.AddComponent<Instantiator>();
		for (int i = 0; i < 4; i++)
		{
			// The x position is i*4-6, which gives -6, -2, 2 and 6. The y position is (i%2)*3,
			// which gives 0, 3, 0 and 3, so the four points zigzag left to right.
			Make("MuffinSpawnPoint_" + i, instantiator).AddComponent<MuffinSpawnPoint>().transform.position = new Vector3(i * 4f - 6f, i % 2 * 3f, 0f);
		}

		GameObject camera = Make("MainCamera", null);
		camera.AddComponent<Camera>();
		gc.currCamera = camera.AddComponent<CameraController>();

		GameObject music = Make("MusicManager", null);
		gc.musicManager = music.AddComponent<MusicManager>();
		gc.musicManager.gamePlayAudioSource = music.AddComponent<AudioSource>();
		gc.musicManager.gamePlayAudioSource.loop = true;
		// 44100 * 60 samples at 44100 Hz make a 60 s looping track.
		gc.musicManager.gamePlayAudioClip = AudioClip.Create("GamePlayMusic", 44100 * 60, 1, 44100, false);
		gc.musicManager.musicFadeInLength = 1f;
		gc.musicManager.musicFadeOutLength = 1f;
		gc.musicManager.volumeGamePlayMusic = 1f;
		gc.musicManager.volumePauseMenuMusic = 0.5f;
		gc.oldLadyAudioSource = Make("OldLady", null).AddComponent<AudioSource>();

		Transform gui = Make("GamePlayGUI", null).transform;
		gc.gamePlayGUI = gui.gameObject;
		gc.inGameMuffinIcon = Make("MuffinIcon", gui);
		gc.inGameMuffinIcon.AddComponent<MeshRenderer>();
		gc.inGameMuffinIconBlue = Make("MuffinIconBlue", gui);
		gc.inGameMuffinCount = MakeText("MuffinCount", gui);
		Transform lives = Make("Lives", gui).transform;
		gc.playerLivesUI = new GameObject[] { Make("Life0", lives), Make("Life1", lives), Make("Life2", lives) };
		// There are seven materials, named MuffinIcon0 through MuffinIcon6.
		gc.muffinIconMaterials = new Material[7];
		for (int i = 0; i < gc.muffinIconMaterials.Length; i++)
		{
			gc.muffinIconMaterials[i] = new Material("MuffinIcon" + i);
		}
		// Level_Count - 2 thumbnails, the same count MainMenuScene uses for its level list. Each
		// gets a 1×1 texture named after its material.
		gc.levelThumbsMaterials = new Material[GConst.Level_Count - 2];
		for (int i = 0; i < gc.levelThumbsMaterials.Length; i++)
		{
			gc.levelThumbsMaterials[i] = new Material("LevelThumb" + i) { mainTexture = new Texture2D(1, 1) { name = "LevelThumb" + i } };
		}
		Transform radar = Make("Radar", gui).transform;
		gc.playerRadarDotTransform = Make("PlayerRadarDot", radar).transform;
		gc.enemyRadarDotTransform = Make("EnemyRadarDot", radar).transform;
		gc.enemyLargeRadarDotTransform = Make("EnemyLargeRadarDot", radar).transform;
		gc.muffinRadarDotTransform = Make("MuffinRadarDot", radar).transform;
		gc.RageProgressBar = Make("RageProgressBar", gui).AddComponent<RageProgressBar>();
		gc.buttonPause = MakeButton("ButtonPause", gui);
		gc.buttonChangeRole = MakeButton("ButtonChangeRole", gui);
		gc.inputController = Make("Input", gui).AddComponent<InputController>();
		// The same button is held both as gc.buttonPerk and as the input controller's perkButton,
		// and it is parented under the Input object.
		gc.buttonPerk = MakeButton("ButtonPerk", gc.inputController.transform);
		gc.inputController.perkButton = gc.buttonPerk.gameObject;

		// Must come after the camera is made, because the pause menu parents its grayscale camera
		// under gc.currCamera.
		BuildPauseMenu(gc);
		BuildPopUps(gc);

		// Built inactive, like the unlock group below it.
		gc.TutorialGUIManager = Make("TutorialGUI", null, false).AddComponent<TutorialGUIManager>();
		gc.LoadingScreenObject = Make("LoadingScreen", null).AddComponent<LoadingScreen>();
		gc.unLockGameObject = Make("UnLockGame", null, false);
		gc.buttonNextLevel = MakeButton("ButtonNextLevel", gc.unLockGameObject.transform);
		LevelSetUp setUp = Make("LevelSetUp", null).AddComponent<LevelSetUp>();
		setUp.easyLevelLayout = Make("EasyLayout", setUp.transform, false);
		setUp.hardLevelLayout = Make("HardLayout", setUp.transform, false);
		// The rope object exists only in the tutorial level, so it stays null in every other
		// level.
		if (level == (int)GConst.Level.Level_Tutorial)
		{
			setUp.ropeOverPit = Make("RopeOverPit", setUp.transform, false);
		}
		Make("Hole", null).AddComponent<Hole>();
		Make("Banana", null).AddComponent<BoomerangScript>();

		// Only the five listed levels get extra objects. Any other level index skips this switch
		// entirely.
		switch ((GConst.Level)level)
		{
		case GConst.Level.Level_Portals:
			Portal portalA = Make("Portal0", null).AddComponent<Portal>();
			Portal portalB = Make("Portal1", null).AddComponent<Portal>();
			portalA.transform.position = new Vector3(-6f, 2f, 0f);
			portalB.transform.position = new Vector3(6f, 5f, 0f);
			// Each portal points at the other, making a two-way pair, and both are added to
			// gc.Portals.
			portalA.destinationPortal = portalB;
			portalB.destinationPortal = portalA;
			gc.Portals.Add(portalA);
			gc.Portals.Add(portalB);
			break;
		case GConst.Level.Level_Christmas:
			gc.Chimney = Make("Chimney", null);
			gc.Chimney.AddComponent<Chimney>();
			// Placed at y = 6, above the chimney's origin.
			gc.PlayerTeleportPoint = Make("PlayerTeleportPoint", null);
			gc.PlayerTeleportPoint.transform.position = new Vector3(0f, 6f, 0f);
			gc.DoorAnimation = Make("ChimneyDoor", null).AddComponent<Animation>();
			gc.DoorAnimation.gameObject.AddComponent<AudioSource>();
			gc.SoundDoorSlam = AudioClip.Create("DoorSlam", 44100, 1, 44100, false);
			// Built inactive.
			gc.SantaIsComingAnime = Make("SantaIsComing", null, false).AddComponent<Animation>();
			gc.SoundSantaIsComing = AudioClip.Create("SantaIsComing", 4410, 1, 44100, false);
			gc.lights = Make("ChristmasLights", null);
			Make("SantaGift", null).AddComponent<SantaGiftScript>();
			break;
		case GConst.Level.Level_Halloween:
			gc.Dracula = Make("Dracula", null).AddComponent<DraculaController>();
			Make("Pumpkin", null).AddComponent<Pumpkin>();
			break;
		case GConst.Level.Level_Lava:
			gc.Diablo = Make("Diablo", null).AddComponent<DiabloController>();
			break;
		case GConst.Level.Level_Beanstalk:
			gc.LevelModuleController = Make("LevelModules", null).AddComponent<LevelModuleController>();
			break;
		}
	}

	/// <summary>
	/// Builds the pause-menu tree under one root and assigns its parts to both the menu component
	/// and gc.
	/// </summary>
	private static void BuildPauseMenu(GamePlayController gc)
	{
		Transform root = Make("PauseMenuController", null).transform;
		PauseMenuController menu = root.gameObject.AddComponent<PauseMenuController>();
		gc.pauseMenuController = menu;
		menu.pauseCamera = Make("PauseCamera", root).AddComponent<Camera>();
		menu.pauseCamera.enabled = false;
		// This camera is a child of the main camera, not of the pause root. It starts disabled, as
		// does the pause camera, and RestartLevel disables both again.
		menu.mainCameraGrayscaleEffect = Make("GrayscaleEffect", gc.currCamera.transform).AddComponent<Camera>();
		menu.mainCameraGrayscaleEffect.enabled = false;
		menu.scrollListCamera = Make("ScrollListCamera", root, false).AddComponent<Camera>();
		menu.currentScore = MakeText("CurrentScore", Make("CurrentScoreGroup", root).transform);
		menu.scorePlayerRed = MakeText("ScorePlayerRed", Make("ScorePlayerRedGroup", root).transform);
		menu.playerLevelText = MakeText("PlayerLevel", root);
		menu.xpText = MakeText("XP", root);
		menu.PlayerLevelTextPositionInSinglePlayer = new Vector3(0f, 2f, 0f);
		gc.highscoreMuffinIcon = Make("HighscoreMuffinIcon", root);
		gc.highscoreMuffinIcon.AddComponent<MeshRenderer>();
		gc.buttonRestart = MakeButton("ButtonRestart", root);
		gc.buttonUpgradeMenu = MakeButton("ButtonUpgradeMenu", root);
		gc.buttonBackToMenu = MakeButton("ButtonBackToMenu", root);

		menu.pauseMenu = Make("PauseMenu", root, false);
		gc.buttonQuitYes = MakeButton("ButtonQuitYes", menu.pauseMenu.transform);
		menu.perkSelectionMenu = Make("PerkSelectionMenu", root, false);

		menu.characterUpgradeMenu = Make("CharacterUpgradeMenu", root, false);
		Material starFull = new Material("StarFull");
		Material starEmpty = new Material("StarEmpty");
		Material thumbLocked = new Material("ThumbLocked");
		Material character = new Material("Character");
		// One card is made for every CharacterType value, including types that are missing from
		// the unlock order.
		foreach (PlayerType.CharacterType type in Enum.GetValues(typeof(PlayerType.CharacterType)))
		{
			GameObject card = Make("Card" + type, menu.characterUpgradeMenu.transform);
			// The type's position in GConst.UNLOCK_ORDER, or -1 when the type is not listed there.
			int order = Array.IndexOf(GConst.UNLOCK_ORDER, type);
			// The first four types in the unlock order are free, and each later one costs ten more
			// muffins than the last: order 4 costs 10, order 5 costs 20, order 6 costs 30. A type
			// absent from the list gives -1, which is below 4, so it is free.
			int muffins = order < 4 ? 0 : (order - 3) * 10;
			CharacterCard characterCard = card.AddComponent<CharacterCard>();
			characterCard.playerType = type;
			characterCard.muffinsRequiredToUnlock = muffins;
			menu.characterUpgradeMenus.Items.Add(characterCard);
			SetStarCout upgrade = card.AddComponent<SetStarCout>();
			upgrade.playerType = type;
			upgrade.muffinsRequiredToUnlock = muffins;
			upgrade.star1 = Make(type + "Star1", card.transform).AddComponent<MeshRenderer>();
			upgrade.star2 = Make(type + "Star2", card.transform).AddComponent<MeshRenderer>();
			upgrade.star3 = Make(type + "Star3", card.transform).AddComponent<MeshRenderer>();
			upgrade.thumbImageZoomedOut = Make(type + "Thumb", card.transform).AddComponent<MeshRenderer>();
			// Every card shares the same four material instances, and its thumbnail starts out
			// showing the character material.
			upgrade.thumbImageZoomedOut.sharedMaterial = character;
			upgrade.starFullMaterial = starFull;
			upgrade.starEmptyMaterial = starEmpty;
			upgrade.thumbLockedMaterial = thumbLocked;
			upgrade.characterMaterial = character;
			upgrade.buttonUpgrade = MakeButton("ButtonUpgrade" + type, card.transform);
			// Only the type at position 0 of the unlock order gets the tutorial marker, and
			// gc.itemTutor1 points to that same object.
			if (order == 0)
			{
				gc.itemTutor1 = upgrade.m_dianmingGuide = Make("ItemTutor1", card.transform, false);
			}
		}
	}

	/// <summary>
	/// Builds every pop-up under one PopUpSystem object. MakePopUp leaves each of them inactive.
	/// </summary>
	private static void BuildPopUps(GamePlayController gc)
	{
		PopUpSystem popUps = Make("PopUpSystem", null).AddComponent<PopUpSystem>();
		gc.popUpSystem = popUps;
		popUps.popupSimple = MakePopUp("PopupSimple", popUps.transform, "Ok", null);
		popUps.PopupTutorialWithImage = MakePopUp("PopupTutorialWithImage", popUps.transform, "Ok", null);
		popUps.popupHighScore = MakePopUp("PopupHighScore", popUps.transform, "Ok", null);
		// The high-score pop-up gets three stars, numbered 0 to 2.
		popUps.popupHighScore.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			popUps.popupHighScore.stars[i] = Make("PopupHighScoreStar" + i, popUps.popupHighScore.transform);
		}
		popUps.popupLevelUnlocked = MakePopUp("PopupLevelUnlocked", popUps.transform, "Ok", null);
		popUps.popupWithThumbAndConfirmButtons = MakePopUp("PopupWithThumbAndConfirmButtons", popUps.transform, "Yes", "No");
		popUps.popupWithThumbAndDescription = MakePopUp("PopupWithThumbAndDescription", popUps.transform, "Ok", null);
		// Four 1×1 placeholder textures, named TutorialImage0 to TutorialImage3.
		popUps.tutorialImages = new Texture[4];
		for (int i = 0; i < 4; i++)
		{
			popUps.tutorialImages[i] = new Texture2D(1, 1) { name = "TutorialImage" + i };
		}
		// 22050 samples at 44100 Hz make a 0.5 s clip.
		popUps.soundAchivement = AudioClip.Create("Achievement", 22050, 1, 44100, false);
		popUps.soundUnlock = AudioClip.Create("Unlock", 22050, 1, 44100, false);
		popUps.statusMessage = Make("StatusMessage", popUps.transform, false);
		// The force-disconnect button lives inside the status message, which is inactive, so the
		// button is hidden until that message is shown.
		gc.buttonForceDisconnect = MakeButton("ButtonForceDisconnect", popUps.statusMessage.transform);
	}
}
