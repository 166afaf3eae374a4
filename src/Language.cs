using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts from Resources/Strings, one "KEY=text" a line; "\n" in a text is a line break. An unknown
/// key is answered with the key itself.
/// </summary>
public class Language
{
	private static Language instance;

	private Dictionary<string, string> texts = new Dictionary<string, string>();

	public static Language Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Language();
			}
			return instance;
		}
	}

	private Language()
	{
		TextAsset strings = (TextAsset)Resources.Load("Strings", typeof(TextAsset));
		foreach (string line in strings.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if (separator > 0)
			{
				this.texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	public string GetText(string key)
	{
		string text;
		if (this.texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	public static string LevelNumberLanguageOrder(string levelName, string separator, string sceneWord)
	{
		return levelName + separator + sceneWord;
	}
}
