/// <summary>
/// The saved form of the settings panel. The parameterless constructor gives full volume,
/// fullscreen and resolution index 0, while the other copies each slider, the toggle and the
/// dropdown as they stand.
/// </summary>
[System.Serializable]
public class settings_data
{
    public float master_volume = 1;
    public float music_volume = 1;
    public float effects_volume = 1;
    public bool fullscreen = true;
    public int resolution;

    public settings_data() { }

    public settings_data(settings settings)
    {
        master_volume = settings.master_volume.value;
        music_volume = settings.music_volume.value;
        effects_volume = settings.effects_volume.value;
        fullscreen = settings.fullscreen.isOn;
        resolution = settings.resolution.value;
    }
}
