/*
 * Creates scene objects the same way for every scene builder. Make parents each new object with
 * worldPositionStays set to false, so its local transform is kept, and sets whether it is active.
 * The other helpers build on Make: MakeButton adds a child text named after the button plus
 * "Text". MakePopUp adds a title, a message, an image, a background button and optional positive
 * and negative buttons named after the pop-up plus the given label, and then hides the whole
 * pop-up.
 */
using UnityEngine;

/// <summary>
/// The objects a scene file would hold, made the same way in both scene builders.
/// </summary>
public static class SceneParts
{
	public static GameObject Make(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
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

	public static PopUpWindow MakePopUp(string name, Transform parent, string positive, string negative)
	{
		PopUpWindow popUp = Make(name, parent).AddComponent<PopUpWindow>();
		popUp.title = MakeText(name + "Title", popUp.transform);
		popUp.message = MakeText(name + "Message", popUp.transform);
		popUp.image = Make(name + "Image", popUp.transform).AddComponent<MeshRenderer>();
		popUp.buttonBackground = MakeButton(name + "Background", popUp.transform);
		if (positive != null)
		{
			popUp.buttonPositive = MakeButton(name + positive, popUp.transform);
		}
		if (negative != null)
		{
			popUp.buttonNegative = MakeButton(name + negative, popUp.transform);
		}
		// Deactivated only after its children exist, so the children keep their own active state
		// and are hidden only through the hierarchy.
		popUp.gameObject.SetActive(false);
		return popUp;
	}
}
