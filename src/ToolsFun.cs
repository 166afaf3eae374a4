using System;
using UnityEngine;

/// <summary>
/// The shop, sign-in and unlock values of this build. Nothing is cached: every value is read from
/// and written to PlayerPrefs at once, mostly as plain ints named after the value.
/// </summary>
public class ToolsFun
{
	private static ToolsFun instance;

	public static ToolsFun GetInstance()
	{
		if (instance == null)
		{
			instance = new ToolsFun();
		}
		return instance;
	}

	public void SavePlayerData()
	{
		PlayerPrefs.Save();
	}

	public int GetItemCount(int index)
	{
		return PlayerPrefs.GetInt("ItemCount" + index, 0);
	}

	public void SetItemCount(int index, int count)
	{
		PlayerPrefs.SetInt("ItemCount" + index, count);
	}

	public int GetFirstPay(int index)
	{
		return PlayerPrefs.GetInt("FirstPay" + index, 0);
	}

	public void SetFirstPay(int index, int state)
	{
		PlayerPrefs.SetInt("FirstPay" + index, state);
	}

	public int GetThirdMoney()
	{
		return PlayerPrefs.GetInt("ThirdMoney", 0);
	}

	public void SetThirdMoney(int money)
	{
		PlayerPrefs.SetInt("ThirdMoney", money);
	}

	public int GetBuyState(int index, int kind)
	{
		return PlayerPrefs.GetInt("BuyState" + index + "_" + kind, 0);
	}

	/// <summary>
	/// Marks the pair as bought: GetBuyState with the same two numbers answers 1 afterwards.
	/// </summary>
	public void SetBuyState(int index, int kind)
	{
		PlayerPrefs.SetInt("BuyState" + index + "_" + kind, 1);
	}

	public int GetButtonGetState(int index)
	{
		return PlayerPrefs.GetInt("ButtonGetState" + index, 0);
	}

	public void SetButtonGetState(int index, int state)
	{
		PlayerPrefs.SetInt("ButtonGetState" + index, state);
	}

	public int GetGiftBuyState()
	{
		return PlayerPrefs.GetInt("GiftBuyState", 0);
	}

	public void SetGiftBuyState(int state)
	{
		PlayerPrefs.SetInt("GiftBuyState", state);
	}

	public int GetBYGetState()
	{
		return PlayerPrefs.GetInt("BYGetState", 0);
	}

	public void SetBYGetState(int state)
	{
		PlayerPrefs.SetInt("BYGetState", state);
	}

	public int GetBYPointGetState()
	{
		return PlayerPrefs.GetInt("BYPointGetState", 0);
	}

	public void SetBYPointGetState(int state)
	{
		PlayerPrefs.SetInt("BYPointGetState", state);
	}

	public int GetLevelUpCount()
	{
		return PlayerPrefs.GetInt("LevelUpCount", 0);
	}

	public void SetLevelUpCount(int count)
	{
		PlayerPrefs.SetInt("LevelUpCount", count);
	}

	public int GetGuideItemState(int index)
	{
		return PlayerPrefs.GetInt("GuideItemState" + index, 1);
	}

	public void SetGuideItemState(int index, int state)
	{
		PlayerPrefs.SetInt("GuideItemState" + index, state);
	}

	/// <summary>
	/// The points balance, the same value as PrefsKeeper.LevelUpPoints.
	/// </summary>
	public int GetPointCount()
	{
		return PrefsWriter.GetValueCS("L.U.P.", 0);
	}

	public void SetPointCount(int points)
	{
		PrefsWriter.SetValueCS("L.U.P.", points);
	}

	public int GetSongBing()
	{
		return PlayerPrefs.GetInt("SongBing", 0);
	}

	public void SetSongBing(int count)
	{
		PlayerPrefs.SetInt("SongBing", count);
	}

	public void SetSongBingBuff(int state)
	{
		PlayerPrefs.SetInt("SongBingBuff", state);
	}

	/// <summary>
	/// The level GamePlay loads next.
	/// </summary>
	public int GetCurLevelIndex()
	{
		return PlayerPrefs.GetInt("LevelToLoad", (int)GConst.Level.Level_Tutorial);
	}

	public void SetCurLevel(int level)
	{
		PlayerPrefs.SetInt("LevelToLoad", level);
	}

	public int GetDay()
	{
		return DateTime.Now.Day;
	}

	public int GetMonth()
	{
		return DateTime.Now.Month;
	}

	public int GetSignDay()
	{
		return PlayerPrefs.GetInt("SignDay", 0);
	}

	public void SetSignDay(int day)
	{
		PlayerPrefs.SetInt("SignDay", day);
	}

	public int GetSignMonth()
	{
		return PlayerPrefs.GetInt("SignMonth", 0);
	}

	public void SetSignMonth(int month)
	{
		PlayerPrefs.SetInt("SignMonth", month);
	}

	public void SaveCurrentTimeData(string key)
	{
		PlayerPrefs.SetString(key, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
	}

	public void AddPlayerDiedTimes()
	{
		PlayerPrefs.SetInt("PlayerDiedTimes", PlayerPrefs.GetInt("PlayerDiedTimes", 0) + 1);
	}

	/// <summary>
	/// The first four characters of GConst.UNLOCK_ORDER are unlocked from the start.
	/// </summary>
	public bool GetPlayerUnLock(PlayerType.CharacterType type)
	{
		int order = Array.IndexOf(GConst.UNLOCK_ORDER, type);
		return PrefsWriter.GetValueCSPM("CharacterUnlocked" + type, order >= 0 && order < 4);
	}

	public void SetPlayerUnLock(PlayerType.CharacterType type, bool unlocked)
	{
		PrefsWriter.SetValueCSPM("CharacterUnlocked" + type, unlocked);
	}

	/// <summary>
	/// Saves the starters' unlock under the key that the thumbnails and the game read.
	/// </summary>
	public void SaveStartersUnLock()
	{
		for (int i = 0; i < 4; i++)
		{
			this.SetPlayerUnLock(GConst.UNLOCK_ORDER[i], true);
		}
	}

	public bool GetUnLockGame()
	{
		return PlayerPrefs.GetInt("UnLockGame", 0) != 0;
	}

	public void UnLockAllChapters()
	{
		for (int i = (int)GConst.Level.Level_Tutorial; i < GConst.Level_Count; i++)
		{
			PrefsWriter.SetValueCSPM("LevelUnlocked" + GConst.levelInfo[(GConst.Level)i].sceneName, true);
		}
		PlayerPrefs.SetInt("UnLockGame", 1);
	}
}
