/*
 * Base for the engine tests. Its constructor resets the engine loop and MUtils, sets the build
 * flags, clears the request lists, resets purchase state and sound switches, and registers the
 * scenes. xUnit builds a new instance for each test, so every test starts from that state. Because
 * all of this is static, the assembly turns off parallel test runs. The helpers send command
 * lines, load a scene and step once, and look up scene objects by exact name.
 */
using System.Linq;
using com.csharp.message;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, this build's flags and the scene builders the host registers.
/// </summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		EngineLoop.Reset();
		MUtils.Reset();
		GConst.ChineseOnlyBuild = true;
		GConst.OuyaBuild = GConst.UseAmazonIAP = GConst.ChinaMobile = GConst.UseChineseLmMob = false;
		GConst.AmazonStreamingBox = false;
		GoogleIAB.requests.Clear();
		OuyaSDK.requests.Clear();
		CmBillingAndroid.requests.Clear();
		LmMobAndroidConnector.requests.Clear();
		GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu = GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu = false;
		PurchaseAndroid.m_showVipState = PurchaseAndroid.gIsThirdPay = PurchaseAndroid.gLoginSuccess = false;
		PurchaseAndroid.m_onLineState = true;
		PurchaseAndroid.m_simType = 0;
		MusicManager.MusicOn = AudioUtils.SfxOn = VoiceManager.VfxOn = true;
		Program.RegisterScenes();
	}

	protected static string Run(string line)
	{
		return Commands.Run(line);
	}

	protected static void Load(string scene)
	{
		EngineLoop.LoadScene(scene);
		EngineLoop.Step();
	}

	/// <summary>
	/// Reads the value saved under "L.U.P.", which is 0 when unset.
	/// </summary>
	protected static int Points
	{
		get { return PrefsWriter.GetValueCS("L.U.P.", 0); }
	}

	/// <summary>
	/// Returns the first scene object with exactly this name, or null. Active treats a missing
	/// object as inactive, while Text throws on one.
	/// </summary>
	protected static GameObject Obj(string name)
	{
		return EngineLoop.SceneObjects.FirstOrDefault(go => go.name == name);
	}

	protected static bool Active(string name)
	{
		GameObject go = Obj(name);
		return go != null && go.activeInHierarchy;
	}

	protected static string Text(string name)
	{
		return Obj(name).GetComponent<CustomText>().text;
	}

	protected static string T(string key)
	{
		return Language.Instance.GetText(key);
	}
}
