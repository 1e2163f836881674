/*
 * Keeps the sound and music switches in the settings under IsSoundOn and IsMusicOn, both off until
 * first toggled, and plays through two AudioSources that are created on first use.
 */
using UnityEngine;

/// <summary>
/// The sound and music switches, kept in the settings, and the sources that play effects and the
/// background music.
/// </summary>
public static class AudioManager
{
    static AudioSource bgm;
    static AudioSource effects;

    public static bool IsSoundOn
    {
        get { return PlayerSettingRW.GetPlayerBoolValue("IsSoundOn", false); }
        private set { PlayerSettingRW.SetPlayerValue("IsSoundOn", value); }
    }

    public static bool IsMusicOn
    {
        get { return PlayerSettingRW.GetPlayerBoolValue("IsMusicOn", false); }
        private set { PlayerSettingRW.SetPlayerValue("IsMusicOn", value); }
    }

    /// <summary>
    /// The field is passed by ref, so the created source is stored and reused on later calls.
    /// </summary>
    static AudioSource Source(ref AudioSource source, string name)
    {
        if (source == null)
        {
            source = new GameObject(name, typeof(AudioSource)).GetComponent<AudioSource>();
        }
        return source;
    }

    static AudioSource BGM
    {
        get { return Source(ref bgm, "BGM"); }
    }

    public static void ToggleMusic()
    {
        // The new value is saved first, then read back to start or stop the music.
        IsMusicOn = !IsMusicOn;

        if (IsMusicOn)
        {
            BGM.Play();
        }
        else
        {
            BGM.Stop();
        }
    }

    public static void ToogleSound()
    {
        IsSoundOn = !IsSoundOn;
    }

    public static void PlayEffect(AudioSource source)
    {
        // Effects play only while sound is on; a null source or clip is ignored.
        if (IsSoundOn && source != null)
        {
            source.Play();
        }
    }

    public static void PlayEffect(AudioClip clip)
    {
        if (IsSoundOn && clip != null)
        {
            Source(ref effects, "Effects").PlayOneShot(clip);
        }
    }

    public static void MuteBGM()
    {
        BGM.mute = true;
    }

    public static void UnmuteBGM()
    {
        BGM.mute = false;
    }

    public static void StopBGM()
    {
        BGM.Stop();
    }
}
