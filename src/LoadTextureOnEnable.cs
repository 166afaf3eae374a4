/*
 * Loads a texture from Resources by textureName and assigns it to this renderer's material on
 * enable, unless one is already set.
 */
using UnityEngine;

public class LoadTextureOnEnable : MonoBehaviour 
{
	public string textureName;
	
	void OnEnable()
	{
		if(GetComponent<Renderer>().material.mainTexture == null)
		{
			GetComponent<Renderer>().material.mainTexture = ResourceLoader.LoadTexture(textureName);
		}
	}
}
