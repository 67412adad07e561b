using UnityEngine;

/// <summary>
/// Sounds and music. Clips are loaded by name from Resources/Sounds; sounds play through one source
/// at the sound volume, music loops on another that the next track replaces. Volumes are 0..1 and
/// kept in PlayerPrefs.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
    private const string SOUND_VOLUME = nameof(SOUND_VOLUME);
    private const string MUSIC_VOLUME = nameof(MUSIC_VOLUME);

    public float soundVolume { get; private set; }
    public float musicVolume { get; private set; }

    private AudioSource sound;
    private AudioSource music;
    private float musicBaseVolume;

    protected override void Initialize()
    {
        sound = gameObject.AddComponent<AudioSource>();
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        SetSoundVolume(PlayerPrefs.GetFloat(SOUND_VOLUME, 1f));
        SetMusicVolume(PlayerPrefs.GetFloat(MUSIC_VOLUME, 1f));
    }

    public static void PlaySound(string name) => PlaySound(Resources.Load<AudioClip>("Sounds/" + name));

    /// <summary>
    /// A null clip plays nothing.
    /// </summary>
    public static void PlaySound(AudioClip clip)
    {
        if (clip == null) return;
        instance.PlaySound_(clip);
    }

    /// <summary>
    /// volume is scaled by musicVolume; the new track replaces the current one.
    /// </summary>
    public static void PlayMusic(string name, float volume) => instance.PlayMusic_(name, volume);

    public static void SetSoundVolume(float volume)
    {
        instance.soundVolume = Mathf.Clamp01(volume);
        instance.sound.volume = instance.soundVolume;
        PlayerPrefs.SetFloat(SOUND_VOLUME, instance.soundVolume);
    }

    public static void SetMusicVolume(float volume)
    {
        instance.musicVolume = Mathf.Clamp01(volume);
        instance.music.volume = instance.musicBaseVolume * instance.musicVolume;
        PlayerPrefs.SetFloat(MUSIC_VOLUME, instance.musicVolume);
    }

    private void PlaySound_(AudioClip clip)
    {
        // Muted sounds are not played at all.
        if (soundVolume <= 0) return;
        sound.PlayOneShot(clip);
    }

    private void PlayMusic_(string name, float volume)
    {
        musicBaseVolume = volume;
        music.clip = Resources.Load<AudioClip>("Sounds/" + name);
        music.volume = musicBaseVolume * musicVolume;
        music.Play();
    }
}
