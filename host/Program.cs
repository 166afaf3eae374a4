/*
 * Registers both scene builders, sets the prefs file, loads MainMenu and steps once so the scene
 * has started before the first show, then passes console lines to Commands until input ends or a
 * trimmed line reads "quit".
 */
using System;
using UnityEngine;

public static class Program
{
	public static void RegisterScenes()
	{
		EngineLoop.RegisterScene("MainMenu", MainMenuScene.Build);
		EngineLoop.RegisterScene("GamePlay", GamePlayScene.Build);
	}

	public static void Main()
	{
		RegisterScenes();
		EngineLoop.PrefsFile = "PlayerPrefs.txt";
		EngineLoop.LoadScene("MainMenu");
		EngineLoop.Step();
		Console.WriteLine(Commands.Run("show"));
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string output = Commands.Run(line);
			if (output.Length > 0)
			{
				Console.WriteLine(output);
			}
		}
		Application.Quit();
	}
}
