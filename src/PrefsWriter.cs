using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs: int, float and string as themselves, bool as the int 1 or 0.
/// The CS variants use the slot key of iCloudPrefsManager.GetName, the CSPM variants the slot
/// and player mode key.
/// </summary>
public static class PrefsWriter
{
	public static string goingSoloMessage;

	public static T GetValue<T>(string key, T def)
	{
		object value;
		if (typeof(T) == typeof(int))
		{
			value = PlayerPrefs.GetInt(key, (int)(object)def);
		}
		else if (typeof(T) == typeof(float))
		{
			value = PlayerPrefs.GetFloat(key, (float)(object)def);
		}
		else if (typeof(T) == typeof(bool))
		{
			value = PlayerPrefs.GetInt(key, (bool)(object)def ? 1 : 0) == 1;
		}
		else
		{
			value = PlayerPrefs.GetString(key, (string)(object)def);
		}
		return (T)value;
	}

	public static void SetValue<T>(string key, T value)
	{
		if (typeof(T) == typeof(int))
		{
			PlayerPrefs.SetInt(key, (int)(object)value);
		}
		else if (typeof(T) == typeof(float))
		{
			PlayerPrefs.SetFloat(key, (float)(object)value);
		}
		else if (typeof(T) == typeof(bool))
		{
			PlayerPrefs.SetInt(key, (bool)(object)value ? 1 : 0);
		}
		else
		{
			PlayerPrefs.SetString(key, (string)(object)value);
		}
	}

	public static T GetValueCS<T>(string key, T def)
	{
		return GetValue<T>(iCloudPrefsManager.GetName(key, false), def);
	}

	public static void SetValueCS<T>(string key, T value)
	{
		SetValue<T>(iCloudPrefsManager.GetName(key, false), value);
	}

	public static T GetValueCSPM<T>(string key, T def)
	{
		return GetValue<T>(iCloudPrefsManager.GetName(key, true), def);
	}

	public static void SetValueCSPM<T>(string key, T value)
	{
		SetValue<T>(iCloudPrefsManager.GetName(key, true), value);
	}
}
