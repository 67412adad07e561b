/*
 * Settings screen that keeps music and sound volume sliders, a camera-shake toggle and a language
 * dropdown in step with the audio manager, PlayerPrefs and the translator. Awake pushes the
 * current values back through the setters so each label and control starts matching them. The
 * shake toggle's listener is its own setter, so toggling and loading share one path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;

public class SettingPanel : MonoBehaviour
{
    [Header("Music")]
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Text musicText;
    [Header("Sound")]
    [SerializeField] private Slider soundSlider;
    [SerializeField] private Text soundText;
    [Header("Shake")]
    [SerializeField] private Toggle shakeToggle;
    [Header("Language")]
    [SerializeField] private Dropdown languageDropdown;
    private List<string> languages;
    private void Awake()
    {
        // Sound is set before music; each setter rounds, stores and then redraws its slider and
        // label.
        SetSoundVolume(AudioManager.instance.soundVolume);
        SetMusicVolume(AudioManager.instance.musicVolume);
        if (shakeToggle != null)
        {
            shakeToggle.onValueChanged.AddListener(SetShake);
            // Shake defaults to on when the key was never saved; setting isOn inside SetShake may
            // fire the listener once more with the same value.
            SetShake(PlayerPrefs.GetInt("CAMERA_SHAKE", 1) == 1);
        }
        if (languageDropdown != null)
        {
            languages = Translator.GetLanguages();
            languageDropdown.AddOptions(languages.Select(t => new Dropdown.OptionData(t)).ToList());
            // IndexOf gives -1 when the current language is not in the list.
            languageDropdown.value = languages.IndexOf(Translator.language);
        }
    }
    public void SetShake(bool flag)
    {
        if (ProCamera2DShake.Instance != null)
        {
            ProCamera2DShake.Instance.enabled = flag;
        }
        PlayerPrefs.SetInt("CAMERA_SHAKE", flag == false ? 0 : 1);
        shakeToggle.isOn = flag;
    }
    public void SetMusicVolume(float volume)
    {
        // Rounding to two places keeps the label to whole percents, e.g. 0.456 becomes 0.46 before
        // it is stored.
        volume = (float)Math.Round(volume, 2);
        AudioManager.SetMusicVolume(volume);
        // Reads back what the manager kept rather than the argument, so label and slider show the
        // stored value.
        float valume = AudioManager.instance.musicVolume;
        musicText.text = $"{valume * 100}%";
        musicSlider.value = valume;
    }
    public void SetSoundVolume(float volume)
    {
        volume = (float)Math.Round(volume, 2);
        AudioManager.SetSoundVolume(volume);
        float valume = AudioManager.instance.soundVolume;
        soundText.text = $"{valume * 100}%";
        soundSlider.value = valume;
    }
    public void SelectLanguage(int index)
    {
        // The dropdown index matches the languages list because the options were built from it in
        // Awake.
        Translator.SetLangauge(languages[index]);
    }
}
