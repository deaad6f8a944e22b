public enum EnumGamePrefs
{
	GameName,
	GameMode,
	ServerName,
	DedicatedServer,
	ControlPanelPassword,
	PlayerPassword,
	DebugMenuEnabled,
	OptionsViewDistance,
	OptionsShadowDistance,
	OptionsImageEffects,
	OptionsReflectiveWater,
	OptionsMusicVolumeLevel,
	OptionsOverallAudioVolumeLevel,
	OptionsPlayerModel,
	Last
}
