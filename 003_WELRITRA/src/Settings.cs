/*
 * Serializable record of player preferences, character appearance choices, graphics and audio
 * options and one-time flags, whose field initializers are the defaults for a fresh instance.
 * Initialize is its only logic: it upgrades data below the current version by forcing some options
 * back on, then stamps the version.
 */
using System.Collections.Generic;
using Unity.Jobs;
using UnityEngine;

[System.Serializable]
public class Settings
{
    public bool MuteWhenInactive = true;
    public bool ScientificNotation;
    public int playerColor = 0;
    public int hairColor = 0;
    public int skinColor = 2;
    public int hairType = 0;
    /// <summary>
    /// traits starts as an empty list rather than null.
    /// </summary>
    public List<int> traits = new List<int>();
    public int playerAccessory = 0;
    public int pronoun = 0;
    public int eye = 0;
    public int mouth = 0;
    public int gender;

    public int gameVersion;
    public int gameMinorVersion = 0;
    public bool MusicMuted;
    public bool VoiceMuted;
    public bool SoundMuted;

    public bool hasWishlisted;
    public bool hasSeenExtendedDemoPopup;
    public bool hasSeenSelectQualityScene;
    public bool saveAsFiles;

    public int resolutionSelected = 99;

    public float MusicVolume = 1;
    public float SoundVolume = 1;
    public float VoiceVolume = 1;
    public float UiScale = 1;
    public float CameraSensitivity = 1;
    public float DanceFloorLightIntensity = 1;

    public float RecalculateJobsInterval = 1;

    public int AutosaveInterval = 60;

    public bool ScreenShake = true;
    public bool FloatingNumbers = true;

    public bool RightMouseToRotateCamera = true;
    public bool AntiAliasing = true;
    public bool HDR = true;

    public bool HighQualityGraphics = true;
    public bool Shadows = true;
    public bool WaterReflections = true;

    public MultiplayerRegion multiplayerRegion;
    public string selfHostedIP;

    public bool SinglishMode;
    public bool HideBuildings;
    public bool developerMode;

    public bool ShowBuildingStatus;
    public bool MuteCopyrightMusic;
    public bool AutoReborn;
    public bool VSync;
    public bool ShowFPS;
    public bool MouseToMove;
    public int MaxFPSoptionIndexSelected = 1;
    public int paxPlayerMaxMinsDuration = 5 * 60;
    public bool GlobalIllumination;
    public bool SkyAndClouds = true;
    public bool isItchExperimental;
    public bool ShowLessCompanions;
    public bool hasEnabledChallenges;

    public int gameMajorVersion = 0;
    public bool DepthOfField = true;
    public bool Sharks = true;
    public bool ForceHideWhiteDotCursorOnEpicGames;
    public bool HasWishlistedStormbridge;
    /// <summary>
    /// Highest level of each research reached in any save, one entry per ResearchType; the
    /// character select unlocks traits from it.
    /// </summary>
    public int[] researchLevels = new int[System.Enum.GetValues(typeof(ResearchType)).Length];

    public int timesLoadedMenu = 0;
    public int selectedLocaleIndex = -1;

    /// <summary>
    /// Starts at -1, below every upgrade step, so a Settings that never ran Initialize gets all of
    /// them.
    /// </summary>
    public int version = -1;

    public void Initialize()
    {
        // Each step runs only for data saved before it, and the steps run in order. For example,
        // version 1 skips this step but still forces MuteWhenInactive on, and version 2 changes
        // nothing.
        if (version < 1)
        {
            ScreenShake = FloatingNumbers = true;
        }
        if (version < 2)
        {
            MuteWhenInactive = true;
        }

        // Stamping 2 means later calls leave user choices alone; a new step would need a higher
        // number here.
        version = 2;
    }
}
