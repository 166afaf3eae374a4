/*
 * Loads typed assets from Resources, building character thumbnail paths from a character type
 * value. Each method returns null when the asset is missing.
 */
using UnityEngine;

public class ResourceLoader
{
	public static Texture LoadCharacterTexture(PlayerType.CharacterType characterType, bool sketchImage)
	{
		// Concatenating the enum inserts its name, giving e.g. "CharacterThumbs/<name>_sketch" or
		// "_color".
		string resourcePath = "CharacterThumbs/" + characterType + "_";
		if(sketchImage)
		{
			resourcePath += "sketch";	
		}
		else
		{
			resourcePath += "color";	
		}
		
		UnityEngine.Object resource = Resources.Load(resourcePath, typeof(Texture));
		if(resource != null)
		{
			return (Texture) resource;
		}
		else
		{
			return null;	
		}
	}

	public static Texture LoadLvlUpCharacterThumbSketch(PlayerType.CharacterType characterType)
	{
		string resourcePath = "CharacterThumbs/Thumb_" + characterType + "_Sketch";
		
		UnityEngine.Object resource = Resources.Load(resourcePath, typeof(Texture));
		if(resource != null)
		{
			return (Texture) resource;
		}
		else
		{
			return null;	
		}
	}
	
	public static Texture LoadTexture(string textureName)
	{
		// With a type argument, Resources.Load returns a Texture or null, so a missing asset
		// yields null here.
		return (Texture) Resources.Load(textureName, typeof(Texture));
	}
	
	public static AudioClip LoadAudioClip(string audioClip)
	{
		return (AudioClip) Resources.Load(audioClip, typeof(AudioClip));
	}
}
