/*
 * Reads one typed line and acts on it the way the running game would, by sending a message to a
 * named scene object or by stepping the engine loop. The words "wait", "show" and "prefs" are
 * handled first. Any other line is read as an object name, a method name and an optional argument.
 * The method is reached through SendMessage, or through SetActive with a parsed bool, and one
 * EngineLoop.Step follows either call. Show prints the active part of the scene as an indented
 * tree with any text each object carries.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity does for a typed line: a button, a trigger or the native helper reaching a script by SendMessage,
/// frames passing, the screen and the saved values.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Returned when a line that is not a built-in word has fewer than two words. The word "quit"
	/// listed here is handled by Program's read loop, so Run given "quit" alone returns this text.
	/// </summary>
	public const string Usage = "<GameObject> <Method> [arg] | wait <seconds> | show [GameObject] | prefs | quit";

	/// <summary>
	/// Reached only by a paid answer of the native helper, which the host cannot give.
	/// </summary>
	private static readonly string[] PaidAnswers = { "payCallBack", "ShowTransactionStatusAndroid", "GetGift", "GetBYPoint" };

	public static string Run(string line)
	{
		// A null separator splits on whitespace, and the count of 3 keeps the rest of the line as
		// one argument: "Label SetText Hello World" gives "Label", "SetText" and "Hello World".
		string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}
		switch (words[0])
		{
		case "wait":
			// The invariant culture makes "0.5" parse the same whatever the machine's locale is.
			EngineLoop.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			return string.Empty;
		case "show":
			return Show(words.Length > 1 ? words[1] : null);
		case "prefs":
			return string.Join("\n", EngineLoop.SavedPrefs.Select(pref => pref.Key + " = " + pref.Value));
		}
		if (words.Length < 2)
		{
			return Usage;
		}
		// Any method name containing "Success", and each name in PaidAnswers, is turned away
		// before the object lookup, so no typed line can invoke them.
		if (words[1].Contains("Success") || Array.IndexOf(PaidAnswers, words[1]) >= 0)
		{
			return words[1] + " is refused: only a paid answer of the native helper reaches it";
		}
		GameObject target = GameObject.Find(words[0]);
		// GameObject.Find returns only active objects, so for SetActive the inactive ones are
		// searched through EngineLoop.SceneObjects by exact name.
		if (target == null && words[1] == "SetActive")
		{
			target = EngineLoop.SceneObjects.FirstOrDefault(go => go.name == words[0]);
		}
		if (target == null)
		{
			return "no GameObject named " + words[0];
		}
		string arg = words.Length > 2 ? words[2] : null;
		if (words[1] == "SetActive")
		{
			// The argument must read "true" or "false", in any letter case.
			target.SetActive(bool.Parse(arg));
		}
		else
		{
			target.SendMessage(words[1], arg);
		}
		// Exactly one engine step follows each command that reaches an object; longer spans of
		// time need the wait command.
		EngineLoop.Step();
		return string.Empty;
	}

	private static string Show(string name)
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in EngineLoop.SceneObjects)
		{
			// With no name, only root objects are printed, so each subtree appears once. With a
			// name, every active object of that name is printed with its subtree.
			if (go.activeInHierarchy && (name == null ? go.transform.parent == null : go.name == name))
			{
				Append(screen, go.transform, 0);
			}
		}
		return screen.ToString().TrimEnd();
	}

	private static void Append(StringBuilder screen, Transform transform, int depth)
	{
		// An inactive object is skipped along with all of its children.
		if (!transform.gameObject.activeInHierarchy)
		{
			return;
		}
		// Each level of depth indents the line by two spaces.
		screen.Append(' ', depth * 2).Append(transform.name);
		CustomText customText = transform.GetComponent<CustomText>();
		Text text = transform.GetComponent<Text>();
		// CustomText is checked before Text. Newlines become " / " so that each object stays on
		// one line.
		if (customText)
		{
			screen.Append(": ").Append(customText.text.Replace("\n", " / "));
		}
		else if (text)
		{
			screen.Append(": ").Append(text.text.Replace("\n", " / "));
		}
		screen.AppendLine();
		for (int i = 0; i < transform.childCount; i++)
		{
			Append(screen, transform.GetChild(i), depth + 1);
		}
	}
}
