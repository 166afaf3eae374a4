/*
 * A popup view with optional title, message, image, star and button parts; the text, image and
 * button-text setters skip a part left unassigned. Awake subscribes each assigned button once to a
 * lambda that reads the handler field at click time, so later SetButtonActions,
 * SetBackGroundButtonAction or ClearAllEvents calls take effect without resubscribing.
 */
using System;
using UnityEngine;

public class PopUpWindow : MonoBehaviour
{
	public CustomText title;

	public CustomText message;

	public Button buttonBackground;

	public Button buttonPositive;

	public Button buttonNegative;

	public Renderer image;

	public GameObject[] stars = new GameObject[0];

	private EventHandler onBackground;

	private EventHandler onPositive;

	private EventHandler onNegative;

	private void Awake()
	{
		if (this.buttonBackground)
		{
			this.buttonBackground.clicked += (sender, args) => Raise(this.onBackground, sender);
		}
		if (this.buttonPositive)
		{
			this.buttonPositive.clicked += (sender, args) => Raise(this.onPositive, sender);
		}
		if (this.buttonNegative)
		{
			this.buttonNegative.clicked += (sender, args) => Raise(this.onNegative, sender);
		}
	}

	/// <summary>
	/// A handler left null makes the click do nothing.
	/// </summary>
	private static void Raise(EventHandler handler, object sender)
	{
		if (handler != null)
		{
			handler(sender, EventArgs.Empty);
		}
	}

	public void SetTitle(string text)
	{
		if (this.title)
		{
			this.title.SetText(text);
		}
	}

	public void SetMessage(string text)
	{
		if (this.message)
		{
			this.message.SetText(text);
		}
	}

	public void SetImage(Texture texture)
	{
		if (this.image)
		{
			this.image.material.mainTexture = texture;
		}
	}

	public void SetStars(int count)
	{
		for (int i = 0; i < this.stars.Length; i++)
		{
			// Star i shows only when i < count: with three stars, a count of 2 shows the first
			// two, 0 or less hides all, and more than three shows all.
			this.stars[i].SetActive(i < count);
		}
	}

	public void SetButtonText(string text)
	{
		if (this.buttonPositive && this.buttonPositive.buttonText)
		{
			this.buttonPositive.buttonText.SetText(text);
		}
	}

	public void SetBackGroundButtonAction(EventHandler action)
	{
		this.onBackground = action;
	}

	public void SetButtonActions(EventHandler positive, EventHandler negative)
	{
		this.onPositive = positive;
		this.onNegative = negative;
	}

	public void ClearAllEvents()
	{
		this.onBackground = null;
		this.onPositive = null;
		this.onNegative = null;
	}
}
