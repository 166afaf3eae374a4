/*
 * Builds the MainMenu scene. Most menu groups sit under a MenuRoot transform and start inactive,
 * and MainMenuView is given references to each group, button and text it switches between. The
 * music manager and the service objects sit at the scene root. The three buy-all-levels pop-ups
 * are separate root objects registered as prefabs. The shop is built last, under the same
 * MenuRoot.
 */
using UnityEngine;
using static SceneParts;

/// <summary>
/// Builds the "MainMenu" scene as its scene file would: objects, components and the references between them.
/// </summary>
public static class MainMenuScene
{
	public static void Build()
	{
		// Created directly rather than through Make, so it is an active root object with no
		// parent.
		Transform ui = new GameObject("MenuRoot").transform;
		MainMenuView view = Make("MainMenuView", null).AddComponent<MainMenuView>();

		// Its quit and first-notice panels start inactive under MenuRoot.
		TencentLogin login = Make("TencentLogin", null).AddComponent<TencentLogin>();
		login.m_quitObj = Make("QuitConfirm", ui, false);
		login.m_firstObj = Make("FirstNotice", ui, false);
		view.tencentLogin = login;
		view.m_loginObj = Make("QQLoginPanel", ui, false);
		view.m_zhuxiaoGameObj = Make("ButtonLogout", ui, false);
		Make("SignLayer", ui).AddComponent<SignLayer>();

		GameObject music = Make("MusicManager", null);
		MusicManager musicManager = music.AddComponent<MusicManager>();
		musicManager.gamePlayAudioSource = music.AddComponent<AudioSource>();
		// 60 s of looping menu music: 44100 * 60 samples at 44100 Hz.
		musicManager.gamePlayAudioClip = AudioClip.Create("MenuMusic", 44100 * 60, 1, 44100, false);
		musicManager.gamePlayAudioSource.loop = true;
		musicManager.musicFadeInLength = 1f;
		musicManager.musicFadeOutLength = 1f;
		musicManager.volumeGamePlayMusic = 1f;
		musicManager.volumePauseMenuMusic = 0.5f;
		view.musicManager = musicManager;
		Make("AmazonSBController", null).AddComponent<AmazonSBController>();
		view.lanBroadcastService = Make("LANBroadcastService", null).AddComponent<LANBroadcastService>();
		view.soundPop = AudioClip.Create("Pop", 4410, 1, 44100, false);

		Transform main = Make("MainMenu", ui, false).transform;
		view.groupMainMenu = main.gameObject;
		view.buttonGCFindMatch = MakeButton("ButtonFindMatch", main);
		view.checkmarkAcceptMultiplayerMatches = Make("CheckmarkAcceptMatches", main, false);
		view.checkmarkLoadingAnimation = Make("CheckmarkLoading", main, false);
		// Only these three character types get menu thumbnails. Each thumbnail has a colored child
		// and a sketch child, and both carry a MeshRenderer.
		foreach (PlayerType.CharacterType type in new[] { PlayerType.CharacterType.Knight, PlayerType.CharacterType.Archer, PlayerType.CharacterType.Viking })
		{
			CharacterThumb thumb = Make("Thumb" + type, main).AddComponent<CharacterThumb>();
			thumb.characterType = type;
			thumb.thumbColored = Make("Thumb" + type + "Colored", thumb.transform);
			thumb.thumbColored.AddComponent<MeshRenderer>();
			thumb.thumbSketch = Make("Thumb" + type + "Sketch", thumb.transform);
			thumb.thumbSketch.AddComponent<MeshRenderer>();
		}
		view.groupPrestigeModeSelect = Make("PrestigeModeSelect", main, false);
		// One button is made for each prestige title. Spaces are removed only for object and
		// texture names: "Dark Lord" gives ButtonPrestigeDarkLord and
		// CharacterThumbs/Thumb_Prestige_DarkLord, while the button text keeps the space.
		view.buttonsPrestigeMode = new Button[BaseGameMode.PRESTIGE_MODE_TITLES.Length];
		for (int i = 0; i < view.buttonsPrestigeMode.Length; i++)
		{
			string rank = BaseGameMode.PRESTIGE_MODE_TITLES[i].Replace(" ", string.Empty);
			view.buttonsPrestigeMode[i] = MakeButton("ButtonPrestige" + rank, view.groupPrestigeModeSelect.transform);
			view.buttonsPrestigeMode[i].buttonText.SetText(BaseGameMode.PRESTIGE_MODE_TITLES[i]);
			GameObject thumb = Make("Thumb" + rank, view.buttonsPrestigeMode[i].transform);
			thumb.AddComponent<MeshRenderer>();
			thumb.AddComponent<LoadTextureOnEnable>().textureName = "CharacterThumbs/Thumb_Prestige_" + rank;
		}

		Transform levels = Make("LevelSelect", ui, false).transform;
		view.groupLevelSelect = levels.gameObject;
		view.levelSelectScrollList = Make("LevelScrollList", levels).AddComponent<ScrollList>();
		// Level_Count - 2 items with Index values starting at 0, the same count as GamePlayScene's
		// level thumbnails.
		for (int i = 0; i < GConst.Level_Count - 2; i++)
		{
			ScrollListItem item = Make("LevelItem" + i, view.levelSelectScrollList.transform).AddComponent<ScrollListItem>();
			item.Index = i;
			view.levelSelectScrollList.items.Add(item);
		}
		view.levelSelectName = MakeText("LevelName", levels);
		view.levelSelectLocked = Make("LevelLocked", levels, false);
		view.buttonForceUnlock = MakeButton("ButtonForceUnlock", levels);
		view.buttonPlayLevelSelect = MakeButton("ButtonPlayLevelSelect", levels);
		view.buttonBackLevelSelect = MakeButton("ButtonBackLevelSelect", levels);
		view.buttonBuyPoints = MakeButton("ButtonBuyPoints", levels);
		// The back button sits inside its own inactive LevelSelectGC group, and only the button is
		// kept on the view.
		view.buttonBackLevelSelectGC = MakeButton("ButtonBackLevelSelectGC", Make("LevelSelectGC", ui, false).transform);
		view.groupLevelSelectWL = Make("LevelSelectWL", ui, false);
		view.buttonBackLevelSelectWL = MakeButton("ButtonBackLevelSelectWL", view.groupLevelSelectWL.transform);

		Transform buy = Make("BuyPointsMenu", ui, false).transform;
		view.groupBuyPointsMenu = buy.gameObject;
		view.buyPointsMenuCurrentPoints = MakeText("BuyPointsCurrent", buy);
		view.buttonBuyPoints5 = MakeButton("Button_5Points", buy);
		view.buttonBuyPoints15 = MakeButton("Button_15Points", buy);
		view.buttonBuyPoints25 = MakeButton("Button_25Points", buy);
		view.buttonBuyPoints50 = MakeButton("Button_50Points", buy);
		view.buttonBuyPoints100 = MakeButton("Button_100Points", buy);
		view.buttonBuyPoints100add1 = MakeButton("Button_100Points_add1", buy);
		view.buttonBuyPoints100add2 = MakeButton("Button_100Points_add2", buy);
		view.buttonBuyPoints100add3 = MakeButton("Button_100Points_add3", buy);
		view.buttonBackBuyPoints = MakeButton("ButtonBackBuyPoints", buy);

		view.m_unLockGameObjs = Make("UnLockGame", ui, false);
		view.loadingScreen = Make("LoadingScreen", ui, false);
		view.loadingLevelName = MakeText("LoadingLevelName", view.loadingScreen.transform);
		Transform status = Make("StatusMessage", ui, false).transform;
		view.purchaseStatusMessage = MakeText("PurchaseStatusMessage", status);
		view.buttonPurchaseFinish = MakeButton("ButtonPurchaseFinish", status);

		// Passing null for both labels leaves this window with only its background button.
		view.popUpWindow = MakePopUp("PopUpWindow", ui, null, null);
		view.popupWithDescriptionAndConfirmButtons = MakePopUp("PopUpConfirm", ui, "Positive", "Negative");
		view.popUpMessage = Make("PopUpMessage", ui).AddComponent<PopUpMessage>();
		// Three pop-ups are built. The second one, passed false, has no unlock-all group and no
		// buyLevelsText, so those two fields stay null on it.
		view.popupBuyAllLevelsPrefab = MakeBuyAllLevels(true);
		view.popupBuyAllLevelsAmazonPrefab = MakeBuyAllLevels(false);
		view.popupBuyAllLevelsOuyaPrefab = MakeBuyAllLevels(true);

		// The shop goes under MenuRoot too, so it shares the menu's hierarchy.
		ShopScene.Build(ui);
	}

	private static PopUpScreenshotsLevels MakeBuyAllLevels(bool withUnlock)
	{
		// Each call makes a separate root object with the same name, so "show PopUpBuyAllLevels"
		// prints all three.
		PopUpScreenshotsLevels popUp = Make("PopUpBuyAllLevels", null).AddComponent<PopUpScreenshotsLevels>();
		popUp.buttonDismissPopup = MakeButton("ButtonDismissPopup", popUp.transform);
		popUp.buttonGetFullVersion = MakeButton("ButtonGetFullVersion", Make("FullVersionGroup", popUp.transform).transform);
		if (withUnlock)
		{
			popUp.buttonUnlockAllLevels = MakeButton("ButtonUnlockAllLevels", Make("UnlockAllGroup", popUp.transform).transform);
			popUp.buyLevelsText = MakeText("BuyLevelsText", popUp.transform);
		}
		// Registered only after all of its buttons and texts exist.
		EngineLoop.MakePrefab(popUp.gameObject);
		return popUp;
	}
}
