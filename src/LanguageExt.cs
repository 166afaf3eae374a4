using UnityEngine;

public static class LanguageExt
{
	/// <summary>
	/// Registers the object's texts for a change of language; this build has one language, so
	/// there is nothing to register.
	/// </summary>
	public static void AddNewTextMeshesToLanguageUpdates(this GameObject go)
	{
	}
}
