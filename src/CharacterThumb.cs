/*
 * On each enable, shows the colored thumbnail if this character type is unlocked, otherwise the
 * sketch, turning on only the matching renderer.
 */
using UnityEngine;

public class CharacterThumb : MonoBehaviour
{
	private void OnEnable()
	{
		// The key appends the enum value's name to the prefix, and a missing key counts as locked.
		if (PrefsWriter.GetValueCSPM<bool>("CharacterUnlocked" + this.characterType, false))
		{
			this.thumbColored.GetComponent<Renderer>().enabled = true;
			Texture texture = ResourceLoader.LoadCharacterTexture(this.characterType, false);
			this.thumbColored.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
			this.thumbSketch.GetComponent<Renderer>().enabled = false;
		}
		else
		{
			this.thumbColored.GetComponent<Renderer>().enabled = false;
			this.thumbSketch.GetComponent<Renderer>().enabled = true;
			Texture texture = ResourceLoader.LoadCharacterTexture(this.characterType, true);
			this.thumbSketch.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
		}
	}

	/// <summary>
	/// Selects both the unlock key and the texture to load.
	/// </summary>
	public PlayerType.CharacterType characterType;

	public GameObject thumbColored;

	public GameObject thumbSketch;
}
