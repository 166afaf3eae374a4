/*
 * Checks shared code outside the level flow: character thumbnails and textures, music and sound
 * effects, voices, string parameter helpers, resource paths, save-key names, scene changes, the
 * streaming-box controller and the native helper calls that MUtils records. Menu tests load
 * MainMenu and then enable menus with SetActive lines. Sound tests count the temporary objects
 * named Custom One shot audio and wait past clip lengths. Clip loads the same resource on each
 * call, so the Same checks on it rely on repeated loads giving one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.csharp.message;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LibraryTests : EngineTest
{
	private static Texture MainTexture(string name)
	{
		return Obj(name).GetComponent<Renderer>().material.GetTexture("_MainTex");
	}

	private static AudioSource[] OneShots()
	{
		return EngineLoop.SceneObjects.Where(go => go.name == "Custom One shot audio").Select(go => go.GetComponent<AudioSource>()).ToArray();
	}

	private static AudioClip Clip
	{
		get { return ResourceLoader.LoadAudioClip("SFX/EndGame"); }
	}

	/// <summary>
	/// After the reset, the Archer is shown in colour and the Viking as a sketch, each thumb
	/// enabling one of its two renderers.
	/// </summary>
	[Fact]
	public void CharacterThumbShowsTheColourWhenUnlockedElseTheSketch()
	{
		Load("MainMenu");
		Run("MainMenu SetActive true");
		Assert.True(Obj("ThumbArcherColored").GetComponent<Renderer>().enabled);
		Assert.False(Obj("ThumbArcherSketch").GetComponent<Renderer>().enabled);
		Assert.Equal("Archer_color", MainTexture("ThumbArcherColored").name);
		Assert.False(Obj("ThumbVikingColored").GetComponent<Renderer>().enabled);
		Assert.True(Obj("ThumbVikingSketch").GetComponent<Renderer>().enabled);
		Assert.Equal("Viking_sketch", MainTexture("ThumbVikingSketch").name);
	}

	/// <summary>
	/// Enabling fills an empty material with its texture. A texture set by hand, here the King
	/// thumb, survives disabling and re-enabling.
	/// </summary>
	[Fact]
	public void LoadTextureOnEnableFillsOnlyAnEmptyMaterial()
	{
		Load("MainMenu");
		Run("MainMenu SetActive true");
		Run("PrestigeModeSelect SetActive true");
		Assert.Equal("Thumb_Prestige_Boy", MainTexture("ThumbBoy").name);
		Texture other = ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_King");
		Obj("ThumbBoy").GetComponent<Renderer>().material.mainTexture = other;
		Run("PrestigeModeSelect SetActive false");
		Run("PrestigeModeSelect SetActive true");
		Assert.Same(other, MainTexture("ThumbBoy"));
	}

	/// <summary>
	/// Start plays the gameplay clip at pause-menu volume, and the fade-in reaches gameplay volume
	/// within its length plus 0.2 s. FadePitch(0.5f, 0.55f) is partway at 0.25 s and settled at 0.5
	/// by 0.75 s.
	/// </summary>
	[Fact]
	public void MusicStartsStopsFadesAndStaysOffWhenSwitchedOff()
	{
		Load("MainMenu");
		MusicManager music = Obj("MusicManager").GetComponent<MusicManager>();
		AudioSource source = music.gamePlayAudioSource;
		Run("MusicManager StartMusic");
		Assert.True(source.isPlaying);
		Assert.Same(music.gamePlayAudioClip, source.clip);
		Assert.Equal(music.volumePauseMenuMusic, source.volume);
		music.StartCoroutine("FadeGameplayMusic", true);
		Run("wait " + (music.musicFadeInLength + 0.2f));
		Assert.Equal(music.volumeGamePlayMusic, source.volume, 1);
		music.FadePitch(0.5f, 0.55f);
		Run("wait 0.25");
		Assert.InRange(source.pitch, 0.55f, 0.95f);
		Run("wait 0.5");
		Assert.Equal(0.5f, source.pitch);
		Run("MusicManager StopMusic");
		Assert.False(source.isPlaying);

		// With music off, neither start nor fade-in plays anything.
		MusicManager.MusicOn = false;
		Run("MusicManager StartMusic");
		Assert.False(source.isPlaying);
		music.StartCoroutine("FadeGameplayMusic", false);
		Run("wait 0.1");
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void StringParamsJoinSplitAndRoundTripAsUtf8()
	{
		Assert.Equal("1,a,b c", StringUtils.GetCommaSeparatedParams(1, "a", "b c"));
		Assert.Equal(string.Empty, StringUtils.GetCommaSeparatedParams());
		Assert.Equal(new[] { "1", "a" }, StringUtils.GetStringParamsFromString("1,a"));
		Assert.Equal(new[] { "7", "\u00e9t\u00e9" }, StringUtils.GetStringParamsFromBytes(StringUtils.GetBytesFromParams(7, "\u00e9t\u00e9")));
		Assert.Equal(new byte[] { 0xC3, 0xA9 }, StringUtils.GetBytesFromString("\u00e9"));
		Assert.Equal("a;b", StringUtils.GetSemicolonSeparatedParams(new List<string> { "a", "b" }));
		Assert.Equal(string.Empty, StringUtils.GetSemicolonSeparatedParams(new List<string>()));
		Assert.Equal(new[] { "a", "b" }, StringUtils.GetParamsSplitBySemicolon("a;b"));
	}

	/// <summary>
	/// A one-shot plays at the given point, and its object is gone 0.1 s after the clip's length.
	/// </summary>
	[Fact]
	public void SoundEffectsPlayOnTemporaryObjectsThatLastTheClip()
	{
		AudioClip clip = Clip;
		AudioUtils.PlayClipAtPoint(clip, new Vector3(1, 2, 0));
		AudioSource shot = Assert.Single(OneShots());
		Assert.True(shot.isPlaying);
		Assert.Same(clip, shot.clip);
		Assert.Equal(new Vector3(1, 2, 0), shot.transform.position);
		Run("wait " + (clip.length + 0.1f));
		Assert.Empty(OneShots());

		// At pitch 0.5 the object is still there at one clip length plus 0.1 s and gone one length
		// later, which fits a life of length / pitch. At pitch −1, playback starts at the clip's
		// end.
		AudioUtils.PlayClipAtPointWithPitchAndVolume(clip, Vector3.zero, 0.5f, 0.8f);
		Run("wait " + (clip.length + 0.1f));
		Assert.Equal(0.8f, Assert.Single(OneShots()).volume);
		Run("wait " + clip.length);
		Assert.Empty(OneShots());
		AudioUtils.PlayClipAtPointWithPitchAndVolume(clip, Vector3.zero, -1f, 1f);
		Assert.Equal(clip.length, Assert.Single(OneShots()).time);
		Run("wait " + (clip.length + 0.1f));

		// Stopping a loop with another clip only clears looping and lets the clip keep playing;
		// stopping with the same clip ends playback.
		AudioSource loop = new GameObject("Loop").AddComponent<AudioSource>();
		AudioUtils.PlayLoopingSound(loop, clip);
		Assert.True(loop.isPlaying && loop.loop);
		AudioUtils.StopLoopingSound(loop, ResourceLoader.LoadAudioClip("VFX/Taunts/COOP/Positive/Yes"));
		Assert.True(loop.isPlaying);
		Assert.False(loop.loop);
		AudioUtils.PlayLoopingSound(loop, clip);
		AudioUtils.StopLoopingSound(loop, clip);
		Assert.False(loop.isPlaying);

		// With effects off, no one-shot or loop starts.
		AudioUtils.SfxOn = false;
		AudioUtils.PlayClipAtPoint(clip, Vector3.zero);
		AudioUtils.PlayClipAtPointWithPitchAndVolume(clip, Vector3.zero, 1f, 1f);
		AudioUtils.PlayLoopingSound(loop, clip);
		Assert.Empty(OneShots());
		Assert.False(loop.isPlaying);
	}

	[Fact]
	public void VoicesPlayFromTheirListsAndWaitForTheirGaps()
	{
		// PlayTaunt picks from a positive or a negative list by its flags. The lady taunt plays
		// something other than the given clip, while the lady voice plays that clip.
		AudioSource lady = new GameObject("Lady").AddComponent<AudioSource>();
		VoiceManager.PlayTaunt(lady, true, true);
		Assert.Contains(lady.clip.name, new[] { "Excuisite", "Flawless", "Sweet" });
		VoiceManager.PlayTaunt(lady, false, false);
		Assert.Contains(lady.clip.name, new[] { "GetAMoveOn", "MuffinsAreGood", "Noo", "TryAgain" });
		VoiceManager.PlayLadyTaunt(lady, Clip);
		Assert.NotSame(Clip, lady.clip);
		VoiceManager.StopLadyVoice(lady);
		Assert.False(lady.isPlaying);
		VoiceManager.PlayLadyVoice(lady, Clip);
		Assert.True(lady.isPlaying);
		Assert.Same(Clip, lady.clip);

		VoiceManager voices = new VoiceManager();
		Func<Vector3, bool> played = at => OneShots().Any(shot => shot.transform.position == at && shot.volume == 1.3f);
		Run("wait 1.1");
		// A timed voice plays at volume 1.3. The gap it keeps is longer than the clip length plus
		// 1 s, since the call at that point is dropped and the one 1.2 s later plays.
		voices.PlayVoiceWithTimeout(Clip, Vector3.right);
		Assert.True(played(Vector3.right));
		Run("wait " + (Clip.length + 1f));
		voices.PlayVoiceWithTimeout(Clip, Vector3.left);
		Assert.False(played(Vector3.left));
		Run("wait 1.2");
		voices.PlayVoiceWithTimeout(Clip, Vector3.up);
		Assert.True(played(Vector3.up));
		// PlayVoice drops a call while a voice still plays and accepts one after the clip ends.
		voices = new VoiceManager();
		voices.PlayVoice(Clip, Vector3.one);
		voices.PlayVoice(Clip, Vector3.down);
		Assert.True(played(Vector3.one));
		Assert.False(played(Vector3.down));
		Run("wait " + (Clip.length + 0.1f));
		voices.PlayVoice(Clip, Vector3.forward);
		Assert.True(played(Vector3.forward));

		// With voices off, taunts stay silent.
		VoiceManager.VfxOn = false;
		VoiceManager.StopLadyVoice(lady);
		VoiceManager.PlayTaunt(lady, true, false);
		Assert.False(lady.isPlaying);
	}

	/// <summary>
	/// Character textures resolve to _color or _sketch names by the flag, while PerkSlots and
	/// missing paths give null.
	/// </summary>
	[Fact]
	public void ResourcesLoadByPathOrAnswerNull()
	{
		Assert.Equal("Knight_color", ResourceLoader.LoadCharacterTexture(PlayerType.CharacterType.Knight, false).name);
		Assert.Equal("Knight_sketch", ResourceLoader.LoadCharacterTexture(PlayerType.CharacterType.Knight, true).name);
		Assert.NotNull(ResourceLoader.LoadLvlUpCharacterThumbSketch(PlayerType.CharacterType.Knight));
		Assert.NotNull(ResourceLoader.LoadTexture("CharacterThumbs/Thumb_Prestige_King"));
		Assert.Null(ResourceLoader.LoadCharacterTexture(PlayerType.CharacterType.PerkSlots, false));
		Assert.Null(ResourceLoader.LoadTexture("Missing"));
		Assert.Null(ResourceLoader.LoadAudioClip("SFX/Missing"));
	}

	/// <summary>
	/// Keys are the name, Slot_ and the slot from CharacterSlot, plus _Mode_ and PlayerMode when
	/// asked; Gold at slot 2, mode 1 gives GoldSlot_2_Mode_1. Reads use the plain PlayerPrefs key,
	/// and an absent bool reads false.
	/// </summary>
	[Fact]
	public void SaveKeysNameSlotAndModeAndReadSavedValues()
	{
		Assert.Equal("GoldSlot_0", iCloudPrefsManager.GetName("Gold", false));
		Assert.Equal("GoldSlot_0_Mode_0", iCloudPrefsManager.GetName("Gold", true));
		PlayerPrefs.SetInt("CharacterSlot", 2);
		PrefsWriter.SetValueCS("PlayerMode", 1);
		Assert.Equal("GoldSlot_2", iCloudPrefsManager.GetName("Gold", false));
		Assert.Equal("GoldSlot_2_Mode_1", iCloudPrefsManager.GetName("Gold", true));
		Assert.Equal("GoldSlot_3_Mode_4", iCloudPrefsManager.GetName("Gold", 3, 4, true));

		PlayerPrefs.SetInt("Gold", 5);
		PlayerPrefs.SetInt("Flag", 1);
		Assert.Equal(5, iCloudPrefsManager.GetInt("Gold"));
		Assert.True(iCloudPrefsManager.GetBool("Flag"));
		Assert.False(iCloudPrefsManager.GetBool("None"));
	}

	/// <summary>
	/// Gameplay loads on the next Step. Both main-menu loads set time scale 1 at once and raise
	/// their skip flag.
	/// </summary>
	[Fact]
	public void SceneChangesLoadTheirSceneWithTheirFlags()
	{
		Load("MainMenu");
		ApplicationTools.LoadLevelGamePlay();
		EngineLoop.Step();
		Assert.True(Object.FindObjectOfType<GamePlayController>() != null);
		Time.timeScale = 0f;
		ApplicationTools.LoadLevelMainMenu(true);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu);
		EngineLoop.Step();
		Assert.True(Object.FindObjectOfType<MainMenuView>() != null);
		Time.timeScale = 0f;
		ApplicationTools.LoadLevelMainMenuAtPrestigeModeSelect();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu);
	}

	/// <summary>
	/// Without the flag, the box's object is gone after one Step and compares equal to null as
	/// Unity's destroyed objects do. With the flag, the controller becomes Instance and outlives a
	/// scene load.
	/// </summary>
	[Fact]
	public void StreamingBoxControllerIsKeptOnlyOnThatBuild()
	{
		GameObject box = new GameObject("Box");
		box.AddComponent<AmazonSBController>();
		EngineLoop.Step();
		Assert.True(box == null);
		Assert.True(AmazonSBController.Instance == null);

		GConst.AmazonStreamingBox = true;
		AmazonSBController controller = new GameObject("Box").AddComponent<AmazonSBController>();
		Assert.Same(controller, AmazonSBController.Instance);
		Load("MainMenu");
		Assert.True(controller != null);
	}

	/// <summary>
	/// TanChuangState 1 turns the VIP state on with version NoTip, and 2 turns it off with hasTip.
	/// The other getters read MUtils values, and the online state stays off until OnLineState is 1.
	/// </summary>
	[Fact]
	public void NativeHelperCallsReachTheHelperAndReadItsStates()
	{
		PurchaseAndroid purchase = PurchaseAndroid.getInstance();
		MUtils.TanChuangState = 1;
		purchase.getTanChuangState();
		Assert.True(PurchaseAndroid.m_showVipState);
		Assert.Equal("NoTip", purchase.getVersonName());
		MUtils.TanChuangState = 2;
		purchase.getTanChuangState();
		Assert.False(PurchaseAndroid.m_showVipState);
		Assert.Equal("hasTip", purchase.getVersonName());

		MUtils.AboutGame = MUtils.MoreGame = MUtils.LoginState = MUtils.SimCardType = 1;
		Assert.True(purchase.getShowAboutState() && purchase.getShowMoreGameState() && purchase.getLoginState());
		purchase.getOnLineState();
		Assert.False(PurchaseAndroid.m_onLineState);
		MUtils.OnLineState = 1;
		purchase.getOnLineState();
		purchase.getSimCardType();
		Assert.True(PurchaseAndroid.m_onLineState);
		Assert.Equal(1, PurchaseAndroid.m_simType);

		// Each call leaves one line in MUtils.Calls, in call order, and gLoginSuccess ends false.
		PurchaseAndroid.gLoginSuccess = true;
		purchase.ExchageCode("Menu", "OnCode", "ABC");
		purchase.SendEevent(3, "x");
		purchase.SetLevelState(1, "level3");
		purchase.PayEvent(4);
		purchase.ShowBanner(true);
		purchase.ShowNative(false);
		purchase.MoreGames();
		purchase.ExitGame();
		purchase.LoginOut();
		purchase.QQlogin();
		purchase.WXLogin();
		purchase.YoukeLogin();
		Assert.False(PurchaseAndroid.gLoginSuccess);
		Assert.Equal(new[] { "NewRequestExchangeCode Menu OnCode ABC", "sendUmengEvent 3 x  ", "setLevelState 1 level3", "PayEvent 4",
			"ShowBanner True", "ShowNative False", "moreGame", "exitGame", "logout", "qqLogin", "weixinLogin", "youkeLogin" }, MUtils.Calls);
	}
}
