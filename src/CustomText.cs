/*
 * Holds a text string; SetText stores the new text and ignores forceUpdate.
 */
using UnityEngine;

public class CustomText : MonoBehaviour
{
	public string text = string.Empty;

	public void SetText(string newText, bool forceUpdate = false)
	{
		this.text = newText;
	}
}
