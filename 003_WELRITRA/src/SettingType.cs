/// <summary>
/// Setting keys numbered by position from MusicVolume at 0; Unused3 holds slot 10, which keeps
/// ShowBuildingStatus and every later entry at 11 onward.
/// </summary>
public enum SettingType {
	MusicVolume,
	SoundVolume,
	HighQualityGraphics,
	Shadows,
	SinglishMode,
	HideBuildings,
	WaterReflections,
	VoiceVolume,
	UIColor,
	MouseToMove,
	Unused3,
	ShowBuildingStatus,
	RightMouseToRotateCamera,
	UiScale,
	CameraSensitivity,
	DanceFloorLightIntensity,
	AutosaveInterval,
	VSync,
	AntiAliasing,
	ShowFPS,
	MaxFPS,
	HDR,
	SkyAndClouds,
	Resolution,
	RecalculateJobsInterval,
	DepthOfField,
	Sharks,
	Unused1,
	Unused2
}
