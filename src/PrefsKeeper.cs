/// <summary>
/// The saved values a game mode reads, each under its one key (see PrefsWriter for the kinds).
/// </summary>
public class PrefsKeeper
{
	public bool FirstTimePlay
	{
		get
		{
			return PrefsWriter.GetValueCS("noob at device", true);
		}
	}

	/// <summary>
	/// The high score of the level GamePlayController loaded.
	/// </summary>
	public int LevelHighScore
	{
		get
		{
			return PrefsWriter.GetValueCSPM("HighScore" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, 0);
		}
		set
		{
			PrefsWriter.SetValueCSPM("HighScore" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, value);
		}
	}

	/// <summary>
	/// The points balance, the same value as ToolsFun's point count.
	/// </summary>
	public int LevelUpPoints
	{
		get
		{
			return PrefsWriter.GetValueCS("L.U.P.", 0);
		}
		set
		{
			PrefsWriter.SetValueCS("L.U.P.", value);
		}
	}

	public int MuffinCount
	{
		get
		{
			return PrefsWriter.GetValueCSPM("MuffinCount", 0);
		}
		set
		{
			PrefsWriter.SetValueCSPM("MuffinCount", value);
		}
	}

	public int PlayerLevel
	{
		get
		{
			return PrefsWriter.GetValueCSPM("PlayerLevel", 0);
		}
		set
		{
			PrefsWriter.SetValueCSPM("PlayerLevel", value);
		}
	}

	public int PlayerMode
	{
		get
		{
			return PrefsWriter.GetValueCS("PlayerMode", 0);
		}
	}

	public int XP
	{
		get
		{
			return PrefsWriter.GetValueCSPM("XP", 0);
		}
		set
		{
			PrefsWriter.SetValueCSPM("XP", value);
		}
	}

	public bool GetLevelUnlock(string key)
	{
		return PrefsWriter.GetValueCSPM(key, false);
	}

	public void SetLevelUnlock(string key, bool unlocked)
	{
		PrefsWriter.SetValueCSPM(key, unlocked);
	}

	public void SetCharacterUnlock(string key, bool unlocked)
	{
		PrefsWriter.SetValueCSPM(key, unlocked);
	}

	public T GetValueCS<T>(string key, T def)
	{
		return PrefsWriter.GetValueCS(key, def);
	}

	public void SetValueCS<T>(string key, T value)
	{
		PrefsWriter.SetValueCS(key, value);
	}

	public T GetValueCSPM<T>(string key, T def)
	{
		return PrefsWriter.GetValueCSPM(key, def);
	}

	public void SetValueCSPM<T>(string key, T value)
	{
		PrefsWriter.SetValueCSPM(key, value);
	}
}
