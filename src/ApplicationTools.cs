/*
 * Static helpers that load the GamePlay or MainMenu scene by name. The main menu variants reset
 * Time.timeScale to 1 and set a GeneralPurposeVariables flag that picks the menu's starting
 * screen.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ApplicationTools
{
	public static void LoadLevelGamePlay()
	{
		Application.LoadLevel("GamePlay");
	}

	public static void LoadLevelMainMenu(bool skipToLevelSelectScreen)
	{
		UnityEngine.Debug.Log("LoadLevelMainMenu....");
		// This undoes any pause or slow motion, which would otherwise carry into the menu.
		Time.timeScale = 1f;
		GeneralPurposeVariables.skipToLevelSelectMenuInMainMenu = skipToLevelSelectScreen;
		Application.LoadLevel("MainMenu");
	}

	public static void LoadLevelMainMenuAtPrestigeModeSelect()
	{
		Time.timeScale = 1f;
		GeneralPurposeVariables.skipToPrestigeModeSelectInMainMenu = true;
		Application.LoadLevel("MainMenu");
	}
}
