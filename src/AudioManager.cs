using System.Globalization;
using UnityEngine;

/// <summary>
/// Sounds and music. Audio is blank here: each play writes one line to the log, e.g. "[sound] coin"
/// or "[music] bgm_ui 0.3". Volumes are 0..1 and kept in PlayerPrefs.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
    private const string SOUND_VOLUME = nameof(SOUND_VOLUME);
    private const string MUSIC_VOLUME = nameof(MUSIC_VOLUME);

    public float soundVolume { get; private set; }
    public float musicVolume { get; private set; }

    private string music;
    private float musicBaseVolume;

    protected override void Initialize()
    {
        soundVolume = PlayerPrefs.GetFloat(SOUND_VOLUME, 1f);
        musicVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME, 1f);
    }

    public static void PlaySound(string name) => instance.PlaySound_(name);

    /// <summary>
    /// A null clip plays nothing.
    /// </summary>
    public static void PlaySound(AudioClip clip)
    {
        if (clip == null) return;
        instance.PlaySound_(clip.name);
    }

    /// <summary>
    /// volume is scaled by musicVolume; the new track replaces the current one.
    /// </summary>
    public static void PlayMusic(string name, float volume) => instance.PlayMusic_(name, volume);

    public static void SetSoundVolume(float volume)
    {
        instance.soundVolume = Mathf.Clamp01(volume);
        PlayerPrefs.SetFloat(SOUND_VOLUME, instance.soundVolume);
    }

    public static void SetMusicVolume(float volume)
    {
        instance.musicVolume = Mathf.Clamp01(volume);
        PlayerPrefs.SetFloat(MUSIC_VOLUME, instance.musicVolume);
    }

    private void PlaySound_(string name)
    {
        // Muted sounds are not played at all.
        if (soundVolume <= 0) return;
        Debug.Log("[sound] " + name);
    }

    private void PlayMusic_(string name, float volume)
    {
        music = name;
        musicBaseVolume = volume;
        Debug.Log("[music] " + music + " " + (musicBaseVolume * musicVolume).ToString("0.##", CultureInfo.InvariantCulture));
    }
}
