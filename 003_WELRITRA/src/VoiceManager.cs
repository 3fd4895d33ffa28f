/*
 * Plays character voice lines. Awake sorts the inspector clips into male and other lists by
 * whether a name ends in M, sorts rain clips further by keyword, and packs the four trader arrays
 * into traderVoices. PlayVoiceOnSelectedCharacter rolls voiceChance, checks the shared voice
 * cooldown, picks a clip from the character's state and plays it on the source chosen by pitch
 * type. Playing starts a cooldown of 80% of the clip's length. Passers-by use
 * CheckIfPasserByCanTalk, which has its own cooldown, and every path requires English.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoiceManager : MonoBehaviour {
    public static VoiceManager instance;

    [Tooltip("% chance of playing a voice when clicking on a character")]
    [Range(0, 100)]
    public int voiceChance = 50;
    [Tooltip("% chance of playing a voice when passers-by walk near player")]
    [Range(0, 100)]
    public int talkChance = 20;
    [Tooltip("You can only hear from passers by after x seconds have elapsed after another person talking. So if you have 50 settlers, u dont constantly get passers-by whining.")]
    public float passerByTalkCooldown = 30;

    /// <summary>
    /// Filled once in Awake: names ending in M go to the M or 1 list, and all others go to the F or
    /// 2 list.
    /// </summary>
    List<AudioClip> hungerM = new List<AudioClip>(),
        hungerF = new List<AudioClip>(),
        thirst1 = new List<AudioClip>(),
        thirst2 = new List<AudioClip>(),
        sad1 = new List<AudioClip>(),
        sad2 = new List<AudioClip>(),
        sleepy1 = new List<AudioClip>(),
        sleepy2 = new List<AudioClip>(),
        sleeping1 = new List<AudioClip>(),
        sleeping2 = new List<AudioClip>(),
        injured1 = new List<AudioClip>(),
        injured2 = new List<AudioClip>();

    /// <summary>
    /// Rain variants, sorted the same way. There are no rain sleeping lists, so sleeping characters
    /// use the normal clips in rain too.
    /// </summary>
    List<AudioClip> hungerRainM = new List<AudioClip>(),
        hungerRainF = new List<AudioClip>(),
        thirstRain1 = new List<AudioClip>(),
        thirstRain2 = new List<AudioClip>(),
        sadRain1 = new List<AudioClip>(),
        sadRain2 = new List<AudioClip>(),
        sleepyRain1 = new List<AudioClip>(),
        sleepyRain2 = new List<AudioClip>(),
        injuredRain1 = new List<AudioClip>(),
        injuredRain2 = new List<AudioClip>();

    public AudioSource[] audioSources;

    public AudioClip[] hunger;
    public AudioClip[] thirst;
    public AudioClip[] sad;
    public AudioClip[] sleeping;
    public AudioClip[] sleepy;
    public AudioClip[] injured;

    public AudioClip jolly;
    public AudioClip eating;
    public AudioClip drinking;

    public AudioClip[] idle;

    public AudioClip[] robots;
    public AudioClip[] robotsLowPower;

    public AudioClip[] rain; // These clips also have names that can be parsed (instead of M/F, say MR and FR)

    public AudioClip[] traderVoices0, traderVoices1, traderVoices2, traderVoices3;

    [HideInInspector]
    public AudioClip[][] traderVoices;

    void Awake()
    {
        instance = this;

        // Four slots, one per trader array, indexed 0 to 3.
        traderVoices = new AudioClip[4][];
        traderVoices[0] = traderVoices0;
        traderVoices[1] = traderVoices1;
        traderVoices[2] = traderVoices2;
        traderVoices[3] = traderVoices3;

        // The check is case-sensitive: only a name ending in uppercase M counts as male, and every
        // other name lands in the second list.
        foreach (AudioClip clip in hunger)
            if (clip.name.EndsWith("M")) hungerM.Add(clip);
            else hungerF.Add(clip);
        foreach (AudioClip clip in thirst)
            if (clip.name.EndsWith("M")) thirst1.Add(clip);
            else thirst2.Add(clip);
        foreach (AudioClip clip in sad)
            if (clip.name.EndsWith("M")) sad1.Add(clip);
            else sad2.Add(clip);
        foreach (AudioClip clip in sleepy)
            if (clip.name.EndsWith("M")) sleepy1.Add(clip);
            else sleepy2.Add(clip);
        foreach (AudioClip clip in sleeping)
            if (clip.name.EndsWith("M")) sleeping1.Add(clip);
            else sleeping2.Add(clip);
        foreach (AudioClip clip in injured)
            if (clip.name.EndsWith("M")) injured1.Add(clip);
            else injured2.Add(clip);

        // Each rain clip is tested against every keyword, so a name containing two keywords goes
        // into both lists and one with none is ignored. Sleep also matches Sleepy and Sleeping.
        foreach (AudioClip clip in rain) {
            if (clip.name.Contains("Hunger")) {
                if (clip.name.EndsWith("M")) hungerRainM.Add(clip);
                else hungerRainF.Add(clip);
            }
            if (clip.name.Contains("Injured")) {
                if (clip.name.EndsWith("M")) injuredRain1.Add(clip);
                else injuredRain2.Add(clip);
            }
            if (clip.name.Contains("Sad")) {
                if (clip.name.EndsWith("M")) sadRain1.Add(clip);
                else sadRain2.Add(clip);
            }
            if (clip.name.Contains("Sleep")) {
                if (clip.name.EndsWith("M")) sleepyRain1.Add(clip);
                else sleepyRain2.Add(clip);
            }
            if (clip.name.Contains("Thirst")) {
                if (clip.name.EndsWith("M")) thirstRain1.Add(clip);
                else thirstRain2.Add(clip);
            }
        }
    }

    [ContextMenu("DuplicateArray")]
    void DuplicateArray()
    {
        // Array assignment copies the reference, so afterwards all four fields point to the single
        // traderVoices2 array.
        traderVoices3 = traderVoices0 = traderVoices1 = traderVoices2;
    }

    public void PlayTraderAudio(int traderType, int index) {
    }

    /// <summary>
    /// State shared by the checks: cooldown and timeLastPlayedVoices gate every voice, and
    /// timeLastPasserByTalked gates only passers-by.
    /// </summary>
    AudioClip clipBeingPlayed;
    float cooldown;
    float timeLastPlayedVoices;
    float timeLastPasserByTalked;

    public void PlayVoiceOnSelectedCharacter(Character c) {
        if (!Game.IsEnglish) {
            return;
        }

        var canPlayVoices = CheckIfCanPlayVoices(voiceChance);
        if (!canPlayVoices) {
            return;
        }

        // Every source stops, not just the one about to play. If no clip is found below, the
        // sources stay stopped and nothing plays.
        foreach (AudioSource source in audioSources) {
            source.Stop();
        }

        clipBeingPlayed = GetVoiceClipOnSelectedCharacter(c);
        if (clipBeingPlayed) {
            PlaySound(clipBeingPlayed, c.pitchType);
        }
    }

    public bool CheckIfPasserByCanTalk() {
        if (!Game.IsEnglish) {
            return false;
        }

        var canPlayVoices = CheckIfCanPlayVoices(talkChance);
        if (!canPlayVoices) {
            return false;
        }

        // Neither check records anything; timeLastPasserByTalked changes only through
        // SetTalkOnCooldown.
        if (Time.time - timeLastPasserByTalked < passerByTalkCooldown) {
            return false;
        }

        return true;
    }

    private bool CheckIfCanPlayVoices(int chance) {
        if (!Game.IsEnglish) {
            return false;
        }

        // Random.Range with ints returns 0 to 99, so a chance of 50 passes on 50 of those values,
        // half the time. A chance of 0 never passes and 100 always does.
        var canPlayVoices = SaveLoad.settings.VoiceVolume > 0 &&
            Random.Range(0, 100) < chance;
        // cooldown starts at 0, so nothing is on cooldown until the first voice plays.
        var voicesOnCooldown = (Time.time - timeLastPlayedVoices < cooldown);
        if (!canPlayVoices || voicesOnCooldown) {
            return false;
        }

        return true;
    }

    public AudioClip GetVoiceClipOnSelectedCharacter(Character c) {
        if (c.isBot) {
            if (c.hasLowPower) {
                return robotsLowPower[Random.Range(0, robotsLowPower.Length)];
            }
            else {
                return robots[Random.Range(0, robots.Length)];
            }
        }
        else if (c.isSettler) {
            if (Toolbox.instance && Toolbox.instance.dayNightManager.isRaining) {
                // Each call overwrites the public clip arrays with the character's gendered set,
                // so their inspector contents no longer matter after Awake.
                hunger = c.isMale ? hungerRainM.ToArray() : hungerRainF.ToArray();
                thirst = c.isMale ? thirstRain1.ToArray() : thirstRain2.ToArray();
                sad = c.isMale ? sadRain1.ToArray() : sadRain2.ToArray();
                sleeping = c.isMale ? sleeping1.ToArray() : sleeping2.ToArray();
                sleepy = c.isMale ? sleepyRain1.ToArray() : sleepyRain2.ToArray();
                injured = c.isMale ? injuredRain1.ToArray() : injuredRain2.ToArray();
            }
            else {
                hunger = c.isMale ? hungerM.ToArray() : hungerF.ToArray();
                thirst = c.isMale ? thirst1.ToArray() : thirst2.ToArray();
                sad = c.isMale ? sad1.ToArray() : sad2.ToArray();
                sleeping = c.isMale ? sleeping1.ToArray() : sleeping2.ToArray();
                sleepy = c.isMale ? sleepy1.ToArray() : sleepy2.ToArray();
                injured = c.isMale ? injured1.ToArray() : injured2.ToArray();
            }

            // For eating and drinking, they dont have versions based on gender, so we don't need ToArray()
            if (c.isEating) {
                return eating;
            }
            else if (c.isDrinking) {
                return drinking;
            }
            else if (c.isResting) {
                return sleeping[Random.Range(0, sleeping.Length)];
            }
            else if (c.isInjured) {
                return injured[Random.Range(0, injured.Length)];
            }
            else if (c.isSleepy) {
                return sleepy[Random.Range(0, sleepy.Length)];
            }

            else if (c.isHungry) {
                return hunger[Random.Range(0, hunger.Length)];
            }
            else if (c.isThirsty) {
                return thirst[Random.Range(0, thirst.Length)];
            }
            else if (c.isUnhappy) {
                return sad[Random.Range(0, sad.Length)];
            }
        }
        // With no matching state, or a character that is neither bot nor settler, this returns
        // null and PlayVoiceOnSelectedCharacter plays nothing.
        return null;
    }

    void PlaySound(AudioClip clip, int pitchType) {
        // This checks SoundVolume while CheckIfCanPlayVoices checks VoiceVolume, so a
        // selected-character voice needs both above zero.
        if (SaveLoad.settings.SoundVolume <= 0) {
            return;
        }

        SetVoiceOnCooldown(clip);
        // pitchType indexes audioSources directly, so the array needs an entry for each pitch type
        // in use.
        audioSources[pitchType].clip = clip;
        audioSources[pitchType].Play();
    }

    public void SetVoiceOnCooldown(AudioClip clipBeingPlayed) {
        timeLastPlayedVoices = Time.time;
        // E.g. a 2.5 s clip blocks new voices for 2 s.
        cooldown = clipBeingPlayed.length * 0.8f;
    }

    public void SetTalkOnCooldown() {
        timeLastPasserByTalked = Time.time;
    }
}
