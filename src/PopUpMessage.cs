/*
 * Fills popUpWindow with this component's title, description and button handlers, activates it and
 * plays soundAppear at this object's position; Hide just deactivates the window.
 */
using System;
using UnityEngine;

public class PopUpMessage : MonoBehaviour
{
	public string title;

	public string description;

	public EventHandler onPositiveButtonPressed;

	public EventHandler onNegativeButtonPressed;

	public PopUpWindow popUpWindow;

	public AudioClip soundAppear;

	public void Show()
	{
		this.popUpWindow.SetTitle(this.title);
		this.popUpWindow.SetMessage(this.description);
		this.popUpWindow.SetButtonActions(this.onPositiveButtonPressed, this.onNegativeButtonPressed);
		this.popUpWindow.gameObject.SetActive(true);
		// A missing or destroyed clip tests false, so no sound plays.
		if (this.soundAppear)
		{
			AudioUtils.PlayClipAtPoint(this.soundAppear, this.transform.position);
		}
	}

	public void Hide()
	{
		this.popUpWindow.gameObject.SetActive(false);
	}
}
