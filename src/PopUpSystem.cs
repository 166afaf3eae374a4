/*
 * Queues popup messages and shows them one at a time, each in the PopUpWindow it was queued with.
 * The Add methods wrap their arguments in a Message and append it to the list. ShowAllMessages
 * takes the oldest one, fills every field of its window and marks a message as showing.
 * OnCompleteFadeOut deactivates that window, clears the flag and calls ShowAllMessages again, so
 * the queue drains in order. HidePopUpMessage only hands the request to
 * GamePlayController.Handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpSystem : MonoBehaviour
{
	/// <summary>
	/// Unset fields keep their defaults and are passed on as is: empty strings, a null image, zero
	/// stars and null handlers.
	/// </summary>
	private class Message
	{
		public PopUpWindow window;

		public string title = string.Empty;

		public string text = string.Empty;

		public string buttonText = string.Empty;

		public Texture image;

		public int stars;

		public EventHandler positive;

		public EventHandler negative;

		public EventHandler background;

		public AudioClip sound;
	}

	public PopUpWindow popupSimple;

	public PopUpWindow PopupTutorialWithImage;

	public PopUpWindow popupHighScore;

	public PopUpWindow popupLevelUnlocked;

	public PopUpWindow popupWithThumbAndConfirmButtons;

	public PopUpWindow popupWithThumbAndDescription;

	public GameObject statusMessage;

	public Texture[] tutorialImages;

	public AudioClip soundAchivement;

	public AudioClip soundUnlock;

	public float fadeTime = 0.3f;

	private readonly List<Message> messages = new List<Message>();

	/// <summary>
	/// Set when a message is taken and cleared by OnCompleteFadeOut; while it is set,
	/// ShowAllMessages returns at once and the queue waits.
	/// </summary>
	private bool showingMessage;

	private PopUpWindow windowCurrentlyShowing;

	public bool IsShowingMessage
	{
		get
		{
			return this.showingMessage;
		}
	}

	public bool ShowingMessage
	{
		get
		{
			return this.showingMessage;
		}
	}

	public PopUpWindow WindowCurrentlyShowing
	{
		get
		{
			return this.windowCurrentlyShowing;
		}
	}

	/// <summary>
	/// onClick always becomes the positive handler; callers put the other fields on the Message
	/// they pass in.
	/// </summary>
	private void Add(PopUpWindow window, string text, EventHandler onClick, AudioClip sound, Message message)
	{
		message.window = window;
		message.text = text;
		message.positive = onClick;
		message.sound = sound;
		this.messages.Add(message);
	}

	/// <summary>
	/// hideOnBackground: a click anywhere on the window acts like its button.
	/// </summary>
	public void AddSimpleMessage(string message, EventHandler onClick, PopUpWindow window, bool hideOnBackground, AudioClip sound = null)
	{
		// The negative handler stays null, so a negative button does nothing for this message.
		this.Add(window, message, onClick, sound, new Message { background = hideOnBackground ? onClick : null });
	}

	public void AddTutorialMessageWithImage(string message, EventHandler onClick, PopUpWindow window, int imageIndex, AudioClip sound)
	{
		// An imageIndex outside tutorialImages throws here, before anything is queued.
		this.Add(window, message, onClick, sound, new Message { background = onClick, image = this.tutorialImages[imageIndex] });
	}

	public void AddHighScoreMessage(int stars, int highscore, string levelName, string score, EventHandler onClick, PopUpWindow window, AudioClip sound)
	{
		// The score string is the body text and levelName is the title.
		this.Add(window, score, onClick, sound, new Message { background = onClick, title = levelName, stars = stars });
	}

	public void AddLevelUnlockedMessage(Texture thumb, int level, string message, EventHandler onClick, PopUpWindow window, AudioClip sound)
	{
		this.Add(window, message, onClick, sound, new Message { background = onClick, image = thumb });
	}

	public void AddLevelUnlockWithButtonsMessage(Texture thumb, int level, string title, string message, EventHandler onYes, EventHandler onNo, PopUpWindow window, AudioClip sound)
	{
		// No background handler is set, so only the yes and no buttons respond.
		this.Add(window, message, onYes, sound, new Message { negative = onNo, title = title, image = thumb });
	}

	public void AddCharacterUnlockWithDescriptionMessage(Texture thumb, int characterIndex, Texture grayThumb, string description, string buttonText, EventHandler onClick, PopUpWindow window, AudioClip sound, bool showDescription)
	{
		this.Add(window, showDescription ? description : string.Empty, onClick, sound, new Message { background = onClick, image = thumb, buttonText = buttonText });
	}

	/// <summary>
	/// Shows the next queued message unless one is showing; the rest follow as each is hidden.
	/// </summary>
	public void ShowAllMessages()
	{
		if (this.showingMessage || this.messages.Count == 0)
		{
			return;
		}
		Message message = this.messages[0];
		this.messages.RemoveAt(0);
		this.showingMessage = true;
		this.windowCurrentlyShowing = message.window;
		message.window.transform.localScale = Vector3.one;
		message.window.gameObject.SetActive(true);
		// Every setter runs even with default values, so a window reused by several messages keeps
		// nothing of the previous one.
		message.window.SetTitle(message.title);
		message.window.SetMessage(message.text);
		message.window.SetButtonText(message.buttonText);
		message.window.SetImage(message.image);
		message.window.SetStars(message.stars);
		message.window.SetButtonActions(message.positive, message.negative);
		message.window.SetBackGroundButtonAction(message.background);
		if (message.sound)
		{
			VoiceManager.PlayLadyVoice(GamePlayController.Instance.oldLadyAudioSource, message.sound);
		}
	}

	public void HidePopUpMessage()
	{
		GamePlayController.Handler.OnHidePopUpMessage(this);
	}

	private void OnCompleteFadeOut()
	{
		// A message must be showing, else windowCurrentlyShowing is null and this throws;
		// afterwards the next queued message, if any, appears.
		this.windowCurrentlyShowing.gameObject.SetActive(false);
		this.windowCurrentlyShowing = null;
		this.showingMessage = false;
		this.ShowAllMessages();
	}

	public void HideStatusMessage(bool immediately)
	{
		this.statusMessage.SetActive(false);
	}
}
