using UnityEngine;

/// <summary>
/// The objects a scene file would hold, made the same way in both scene builders.
/// </summary>
public static class SceneParts
{
	public static GameObject Make(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static CustomText MakeText(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<CustomText>();
	}

	public static Button MakeButton(string name, Transform parent)
	{
		Button button = Make(name, parent).AddComponent<Button>();
		button.buttonText = MakeText(name + "Text", button.transform);
		return button;
	}
}
