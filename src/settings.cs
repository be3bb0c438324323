/*
 * Backs the settings menu: it fills the resolution dropdown from the display's supported modes and
 * applies volume, fullscreen and resolution choices to the audio mixer and screen. It saves and
 * loads these values through save_system. On start, it also uncaps the frame rate and turns vsync
 * off, then loads and applies the stored values.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class settings : MonoBehaviour
{
    public AudioMixer mixer;

    public Slider master_volume;
    public Slider music_volume;
    public Slider effects_volume;

    public Toggle fullscreen;
    public TMP_Dropdown resolution;

    Resolution[] resolutions;

    void Start()
    {
        Application.targetFrameRate = 0;
        QualitySettings.vSyncCount = 0;

        resolutions = Screen.resolutions;
        resolutions.Reverse();

        resolution.ClearOptions();

        List<string> options = new();
        for (int i = 0; i < resolutions.Length; ++i)
        {
            // The refresh rate is an integer division of the ratio, so 60000/1001 shows as 59.
            string option = resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString() + "[" + (resolutions[i].refreshRateRatio.numerator / resolutions[i].refreshRateRatio.denominator).ToString() + "]";
            options.Add(option);
        }

        options.Reverse();

        resolution.AddOptions(options);
        resolution.RefreshShownValue();

        load();
    }

    public void set_master(float volume)
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB and 0.1 gives -20 dB, while 0
        // yields negative infinity.
        mixer.SetFloat("master", Mathf.Log10(volume) * 20);
    }

    public void set_music(float volume)
    {
        mixer.SetFloat("music", Mathf.Log10(volume) * 20);
    }

    public void set_effects(float volume)
    {
        mixer.SetFloat("effects", Mathf.Log10(volume) * 20);
    }

    public void set_resolution(int index)
    {
        // The option list is reversed, so dropdown index i maps to resolutions[Length - 1 - i].
        // With five modes, index 0 picks resolutions[4].
        Resolution resolution = resolutions[Mathf.Abs(index - resolutions.Length + 1)];
        Screen.SetResolution(resolution.width, resolution.height, fullscreen.isOn);
    }

    public void set_fullscreen(bool value)
    {
        Screen.fullScreen = value;
    }

    public void save()
    {
        save_system.save_settings(this);
    }

    void load()
    {
        settings_data data = save_system.load_settings();
       
        master_volume.value = data.master_volume;
        music_volume.value = data.music_volume;
        effects_volume.value = data.effects_volume;
        fullscreen.isOn = data.fullscreen;
        resolution.value = data.resolution;

        // Applies each loaded value explicitly so the mixer and screen match the widgets.
        set_master(master_volume.value);
        set_music(music_volume.value);
        set_effects(effects_volume.value);
        set_fullscreen(fullscreen.isOn);
        set_resolution(resolution.value);
    }

}
