/// <summary>
/// The game's settings, one value per EnumGamePrefs member.
/// </summary>
public class GamePrefs
{
	/// <summary>
	/// Indexed by the enum value cast to int and sized by Last, so every member before Last has a
	/// slot. Each slot holds whatever boxed value was last Set.
	/// </summary>
	private static object[] values = new object[(int)EnumGamePrefs.Last];

	public static void InitDefaults()
	{
		// Reallocating drops any earlier values, and a pref not set below stays null.
		GamePrefs.values = new object[(int)EnumGamePrefs.Last];
		GamePrefs.Set(EnumGamePrefs.GameName, "My Game");
		GamePrefs.Set(EnumGamePrefs.GameMode, "GameModeSurvival");
		GamePrefs.Set(EnumGamePrefs.ServerName, "My Game Host");
		GamePrefs.Set(EnumGamePrefs.DedicatedServer, false);
		GamePrefs.Set(EnumGamePrefs.ControlPanelPassword, "CHANGEME");
		GamePrefs.Set(EnumGamePrefs.PlayerPassword, string.Empty);
		GamePrefs.Set(EnumGamePrefs.DebugMenuEnabled, false);
		GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, 3);
		GamePrefs.Set(EnumGamePrefs.OptionsShadowDistance, 1);
		GamePrefs.Set(EnumGamePrefs.OptionsImageEffects, true);
		GamePrefs.Set(EnumGamePrefs.OptionsReflectiveWater, true);
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, 0.5f);
		GamePrefs.Set(EnumGamePrefs.OptionsOverallAudioVolumeLevel, 1f);
		GamePrefs.Set(EnumGamePrefs.OptionsPlayerModel, "playerMale");
		GamePrefs.Set(EnumGamePrefs.TelnetPort, 8081);
		GamePrefs.Set(EnumGamePrefs.ControlPanelPort, 8080);
	}

	public static void Set(EnumGamePrefs _pref, object _value)
	{
		// No type check is made; the stored type decides which getter can read the value.
		GamePrefs.values[(int)_pref] = _value;
	}

	public static string GetString(EnumGamePrefs _pref)
	{
		// A null slot gives null, and a slot of another type throws InvalidCastException.
		return (string)GamePrefs.values[(int)_pref];
	}

	public static bool GetBool(EnumGamePrefs _pref)
	{
		// Unboxing needs the exact type, so a null or non-bool slot throws. Likewise, an int
		// stored and read with GetFloat fails.
		return (bool)GamePrefs.values[(int)_pref];
	}

	public static int GetInt(EnumGamePrefs _pref)
	{
		return (int)GamePrefs.values[(int)_pref];
	}

	public static float GetFloat(EnumGamePrefs _pref)
	{
		return (float)GamePrefs.values[(int)_pref];
	}
}
