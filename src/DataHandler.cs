/*
 * Stores the player's progress and settings as integers in PlayerPrefs under fixed keys, with
 * flags written as 1 or 0 through SetFlag and read back as true only when equal to 1. Each getter
 * supplies its own default for an absent key.
 */
using UnityEngine;

/// <summary>
/// The player's stored progress and settings, kept in PlayerPrefs. Sound and music are on until
/// they are set off.
/// </summary>
public static class DataHandler
{
	#region Keys

	private const string GOLDEN_BALL_KEY = "GoldenBallCollected";
	private const string ADS_REMOVED_KEY = "AdsRemoved";
	/// <summary>
	/// Written through SetLevelLocked only; no getter reads this key.
	/// </summary>
	private const string LEVEL_LOCKED_KEY = "LevelLocked";
	private const string LEVEL_COMPLETED_KEY = "LevelCompleted";
	private const string SOUND_KEY = "Sound";
	private const string MUSIC_KEY = "Music";

	#endregion //Keys

	#region public Methods

	public static int GetGoldenBallCollected()
	{
		// An absent key counts as none collected.
		return PlayerPrefs.GetInt(GOLDEN_BALL_KEY, 0);
	}

	public static void SetGoldenBallCollected(int piCount)
	{
		PlayerPrefs.SetInt(GOLDEN_BALL_KEY, piCount);
	}

	public static bool GetAdsRemoved()
	{
		// Any stored value other than 1, and an absent key read as 0, counts as not removed.
		return PlayerPrefs.GetInt(ADS_REMOVED_KEY, 0) == 1;
	}

	public static void SetAdsRemoved(bool pbRemoved)
	{
		SetFlag(ADS_REMOVED_KEY, pbRemoved);
	}

	public static void SetLevelLocked(bool pbLocked)
	{
		SetFlag(LEVEL_LOCKED_KEY, pbLocked);
	}

	/// <summary>
	/// Stores the number of the level completed last.
	/// </summary>
	public static void SetLevelCompleted(int piLevel)
	{
		// Overwrites the stored number instead of keeping the highest: completing level 1 after
		// level 2 stores 1.
		PlayerPrefs.SetInt(LEVEL_COMPLETED_KEY, piLevel);
	}

	public static bool GetSoundStatus()
	{
		// The default of 1 means a player who never changed the setting hears sound.
		return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1;
	}

	public static void SetSoundStatus(bool pbOn)
	{
		SetFlag(SOUND_KEY, pbOn);
	}

	public static bool GetMusicStatus()
	{
		return PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1;
	}

	public static void SetMusicStatus(bool pbOn)
	{
		SetFlag(MUSIC_KEY, pbOn);
	}

	#endregion //public Methods

	private static void SetFlag(string pStrKey, bool pbValue)
	{
		// Stores true as 1 and false as 0, the values that every flag getter compares against.
		PlayerPrefs.SetInt(pStrKey, pbValue ? 1 : 0);
	}
}
