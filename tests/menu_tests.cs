/*
 * Drives the main menu with scripted input and checks where each button and setting leads. New
 * game and Continue open scene 1 with the chosen or saved weapon, clock and hearts, and Quit sets
 * the host's quit flag. Settings must reach the audio mixer and the screen, and come back from
 * their file on the next start. Missing or broken data files must give defaults instead of
 * failing.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class menu_tests : game
{
    [Fact]
    public void new_game_saves_and_opens_the_run_with_weapon_time_and_health()
    {
        // Set before New game so the assertion below shows that starting a run puts damage back to
        // 1.
        stats.damage = 2;
        play("set weapon 2", "set fast on", "set hard on", "click New game");
        Assert.Equal((1, 1f), (host.scene, stats.damage));
        Assert.True(save_system.exist());
        Assert.Equal("sawed_off", find<gun>().gameObject.name);
        // Fast mode gives a five-minute clock that has already ticked below 5:00, so it reads
        // 04:59. Hard mode leaves a single heart slot.
        Assert.Equal("04:59", find<control>().countdown.text);
        Assert.Equal(1, count(find<control>().max_health));
    }

    [Fact]
    public void continue_is_enabled_only_by_a_save_and_opens_it()
    {
        Assert.False(find<app_control>().button_continue.interactable);
        // A save with 100 seconds left reads 01:39 once the clock drops under 100. Reloading scene
        // 0 lets the menu see the new save.
        save_system.create(type.auto, 100, 2);
        host.load(0);
        play("click Continue");
        Assert.Equal("auto", find<gun>().gameObject.name);
        Assert.Equal("01:39", find<control>().countdown.text);
        Assert.Equal(2, find<player>().health);
    }

    [Fact]
    public void quit_ends_the_program()
    {
        play("click Quit");
        Assert.True(host.quit);
    }

    [Fact]
    public void settings_reach_the_mixer_and_display_and_the_saved_ones_apply_on_start()
    {
        Assert.Equal(new[] { "2560x1440[144]", "1920x1080[59]", "1280x720[60]" }, find<settings>().resolution.options);
        play("set master 0.1", "set fullscreen off", "set resolution 1", "click Save settings");
        scenes.mixer.GetFloat("master", out float master);
        // The 0.1 slider value must reach the mixer as -20, which matches 20·log10(0.1).
        Assert.Equal(-20, master, 3);
        Assert.Equal((1920, false), (Screen.width, Screen.fullScreen));

        // Changing the display and then reloading the menu checks that the saved settings, not the
        // current screen, win on start.
        Screen.SetResolution(800, 600, true);
        host.load(0);
        play("run 0.1");
        Assert.Equal(0.1f, find<settings>().master_volume.value);
        // The saved mode holds, though the display still reads the old one in the frame it loads.
        Assert.Equal((1920, false), (Screen.width, Screen.fullScreen));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{ broken")]
    public void a_missing_or_broken_file_gives_default_settings_and_no_run(string text)
    {
        if (text != null)
        {
            File.WriteAllText(Application.persistentDataPath + "/settings.data", text);
            File.WriteAllText(Application.persistentDataPath + "/gameplay.data", text);
        }
        settings_data data = save_system.load_settings();
        // Defaults are full volume on all three channels, fullscreen, and the first resolution
        // option.
        Assert.Equal((1f, 1f, 1f, true, 0), (data.master_volume, data.music_volume, data.effects_volume, data.fullscreen, data.resolution));
        Assert.Null(save_system.load_game());
    }

    [Fact]
    public void the_kept_object_is_made_once_and_outlives_scene_loads()
    {
        play("click New game", "press Escape", "click Menu", "run 0.1");
        Assert.Equal(0, host.scene);
        // A round trip from menu to run and back must not leave a second kept object.
        Assert.Single(all<dont_destroy>());
    }

    [Fact]
    public void the_cursor_follows_the_mouse()
    {
        play($"mouse {Screen.width} {Screen.height}", "run 1");
        Vector3 position = find<cursor>().transform.position;
        // The top-right screen corner must map to a world point beyond x 8 and y 4.9.
        Assert.True(position.x > 8 && position.y > 4.9f);
    }
}
