using UnityEngine;

/// <summary>
/// Typed values over PlayerPrefs (longs as text, bools as 0 or 1) and the game's own keys.
/// </summary>
public static class PlayerPrefsHelper
{
	private const string KEY_TutorialStep = "TutorialStep";
	private const string KEY_LocalTutorialStep = "LocalTutorialStep";
	private const string KEY_Birthday = "Birthday";

	public static int GetIntValue(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetIntValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static long GetlongValue(string key, long defaultValue)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : defaultValue;
	}

	public static void SetLongValue(string key, long value)
	{
		SetStringValue(key, value.ToString());
	}

	public static bool GetBoolValue(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBoolValue(string key, bool value)
	{
		SetIntValue(key, value ? 1 : 0);
	}

	public static string GetStringValue(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetStringValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The tutorial step the server confirmed last; BEGIN before any.
	/// </summary>
	public static int GetTutorialStep()
	{
		return GetIntValue(KEY_TutorialStep, (int)TutorialManager.TutorialSteps.BEGIN);
	}

	public static void SetTutorialStep(int step)
	{
		SetIntValue(KEY_TutorialStep, step);
	}

	/// <summary>
	/// The tutorial step last sent to the server, confirmed or not.
	/// </summary>
	public static int GetLocalTutorialStep()
	{
		return GetIntValue(KEY_LocalTutorialStep, (int)TutorialManager.TutorialSteps.BEGIN);
	}

	public static void SetLocalTutorialStep(int step)
	{
		SetIntValue(KEY_LocalTutorialStep, step);
	}

	/// <summary>
	/// The birthday as the player typed it (yyyyMMdd); empty while no birthday was kept.
	/// </summary>
	public static string GetBirthday()
	{
		return GetStringValue(KEY_Birthday, string.Empty);
	}

	public static void SetBirthday(string birthday)
	{
		SetStringValue(KEY_Birthday, birthday);
	}
}
