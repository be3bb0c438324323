/*
 * Plays the run scene and checks the on-screen counters, the timer and victory, pausing, movement,
 * pickups, enemy contact, firing, reloading and the bullet modifiers. Most tests call quiet_run,
 * sometimes with a weapon number. They then spawn items or enemies at world positions, advance
 * time with "run" steps and read component fields. The shoot helper places a bullet directly with
 * an exact speed and damage, so hit distances and amounts are under the test's control.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class run_tests : game
{
    [Fact]
    public void the_screen_shows_level_kills_bullets_countdown_and_hearts()
    {
        quiet_run();
        stats.killcount = 4;
        find<skills>().level = find<skills>().max_level;
        find<player>().health = 2;
        find<control>().update_health();
        // One shot from a full seven-round magazine leaves 6/7. A twenty-minute clock reads 19:59,
        // and two of the three heart slots are filled.
        play("press Fire1", "run 0.1");
        control control = find<control>();
        Assert.Equal(new[] { "max level", "4", "6/7", "6", "19:59" },
            new[] { control.level.text, control.killcount.text, control.bulletcount.text, control.cursorbulletcount.text, control.countdown.text });
        Assert.Equal((2, 3), (count(control.health), count(control.max_health)));
    }

    [Fact]
    public void when_time_runs_out_enemies_are_cleared_and_victory_follows_five_seconds_later()
    {
        play("click New game", "run 2");
        control control = find<control>();
        // The timer is set just above zero. After "run 4" about 3.95 s have passed since it ran
        // out, so victory is still hidden, and the next 1.1 s pass the five-second mark.
        control.timeRemaining = 0.05f;
        play("run 4");
        Assert.Equal("ПОБЕДА", control.countdown.text);
        Assert.False(find<spawner>().enabled);
        Assert.Empty(all<enemy>());
        Assert.False(control.victory.activeSelf);
        play("run 1.1");
        Assert.True(control.victory.activeSelf);
        // Winning removes the save, so Continue is disabled back in the menu.
        Assert.False(save_system.exist());
        play("click Menu");
        Assert.False(find<app_control>().button_continue.interactable);
    }

    [Fact]
    public void escape_pauses_and_closes_settings_and_resume_goes_on()
    {
        play("click New game", "press Escape", "click Settings");
        control control = find<control>();
        string shown = control.countdown.text;
        play("run 2");
        // With timeScale at 0 the countdown must not change during the two seconds.
        Assert.Equal((shown, 0f), (control.countdown.text, Time.timeScale));
        // A single Escape closes both the settings panel and the pause menu.
        play("press Escape");
        Assert.False(control.menu.activeSelf || control.settings.activeSelf);
        play("press Escape", "click Resume", "run 2");
        Assert.False(control.menu.activeSelf);
        Assert.NotEqual(shown, control.countdown.text);
    }

    [Fact]
    public void the_player_moves_and_pulls_items_in_the_pickup_radius_hearts_only_when_hurt()
    {
        quiet_run();
        play("axis Horizontal 1", "run 1", "axis Horizontal 0", "run 0.1");
        player player = find<player>();
        // One second at full axis moves the player about 3 units.
        Assert.InRange(player.transform.position.x, 2.8f, 3.1f);
        item near = spawn<item>("point", 4.5f, 0), far = spawn<item>("point", 8, 0), heart = spawn<item>("heart", 1.5f, 0);
        play("run 0.1");
        // With the player near x 3, the near point is about 1.5 away and the far one about 5, on
        // either side of the light's outer radius of 2. The heart is about as close, but it stays
        // while health is full.
        Assert.Equal((true, false, false), (near.take, far.take, heart.take));
        Assert.Equal(2, player.GetComponent<Light2D>().pointLightOuterRadius);
        player.health = 2;
        play("run 0.1");
        Assert.True(heart.take);
    }

    [Fact]
    public void an_enemy_takes_a_heart_then_the_player_is_invincible_and_at_no_hearts_loses()
    {
        quiet_run();
        player player = find<player>();
        // The zombie at 0.6 touches the player and costs one heart. The one at 4 is expected to be
        // pushed away, toward positive x.
        spawn<enemy>("zombie", 0.6f, 0);
        enemy near = spawn<enemy>("zombie", 4, 0);
        play("run 0.2");
        Assert.Equal(2, player.health);
        Assert.True(near.force.x > 0);
        // A hit right after taking damage is ignored. After each 1.1 s wait the next hit counts,
        // down to zero hearts and the lose panel.
        player.hit();
        Assert.Equal(2, player.health);
        play("run 1.1");
        player.hit();
        play("run 1.1");
        player.hit();
        play("run 0.1");
        Assert.Equal(0, player.health);
        Assert.True(find<control>().lose.activeSelf);
    }

    [Fact]
    public void the_gun_fires_a_spread_reloads_auto_aims_and_the_camera_and_sprites_follow()
    {
        quiet_run("2");
        gun gun = find<gun>();
        play($"mouse {Screen.width} {Screen.height / 2}", "run 0.5", "press Fire1");
        // (delta + 540) % 360 - 180 folds each bullet's angle relative to the gun into -180..180.
        // For example, 352° becomes -8, so the five shots must sit 8° apart around the aim.
        Assert.Equal(new[] { -16f, -8, 0, 8, 16 }, all<bullet>().Select(b => Mathf.Round((b.transform.eulerAngles.z - gun.transform.eulerAngles.z + 540) % 360 - 180)).OrderBy(a => a));
        // Weapon 2 starts with two shells, so one shot leaves 1.
        Assert.Equal(1, gun.bullets);
        // With the cursor on the right, the camera shifts between 0.5 and 1 toward it.
        Assert.InRange(Camera.main.transform.position.x, 0.5f, 1);
        Assert.False(gun.GetComponent<SpriteRenderer>().flipY);
        play("run 0.5");
        Assert.NotEqual(0, gun.cursor_image.eulerAngles.z);
        // Once the reload is done, auto mode with no enemy present keeps both shells even with the
        // trigger held. The zombie added on the left then draws fire and flips the sprite.
        play("run 1.1", "press Auto", "hold Fire1", "run 0.5");
        Assert.Equal(2, gun.bullets);
        spawn<enemy>("zombie", -4, 2);
        play("run 0.5");
        Assert.True(gun.bullets < 2);
        Assert.True(gun.GetComponent<SpriteRenderer>().flipY);
    }

    [Fact]
    public void a_bullet_hit_deals_damage_shows_it_knocks_back_and_ends_the_bullet()
    {
        quiet_run();
        enemy enemy = spawn<enemy>("zombie", 5, 0);
        enemy.hp = 100;
        play($"mouse {Screen.width} {Screen.height / 2}", "run 0.1", "press Fire1", "run 0.2");
        // The default gun deals 15, and the floating text shows the same number.
        Assert.Equal(85, enemy.hp);
        Assert.Equal("15", find<damage_deal>().text.text);
        Assert.True(enemy.force.x > 0);
        Assert.Empty(all<bullet>());
    }

    [Fact]
    public void a_bullet_that_leaves_the_view_is_removed()
    {
        quiet_run();
        play($"mouse {Screen.width} {Screen.height / 2}", "run 0.1", "press Fire1");
        Assert.Single(all<bullet>());
        play("run 1");
        Assert.Empty(all<bullet>());
    }

    [Fact]
    public void an_interrupted_reload_starts_over()
    {
        quiet_run();
        gun gun = find<gun>();
        // The second shot at 0.5 s restarts the reload. 0.9 s later the gun still holds 5, and 0.2
        // s more refills it to 7, although 1.4 s since the first shot would otherwise have been
        // long enough.
        play("press Fire1", "run 0.5", "press Fire1", "run 0.9");
        Assert.Equal(5, gun.bullets);
        play("run 0.2");
        Assert.Equal(7, gun.bullets);
    }

    static bullet shoot(float x, float y, float speed, float damage)
    {
        // Clones the gun's bullet prefab at a chosen point with a purely horizontal velocity and a
        // fixed damage, skipping aim and spread.
        bullet bullet = Object.Instantiate(find<gun>().bullet, new Vector3(x, y), Quaternion.identity).GetComponent<bullet>();
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(speed, 0);
        bullet.damage = damage;
        return bullet;
    }

    [Fact]
    public void a_reducing_bullet_loses_damage_with_the_enemys_distance()
    {
        quiet_run();
        enemy enemy = spawn<enemy>("zombie", 5, 0);
        enemy.hp = 100;
        shoot(4.6f, 0, 1, 10).reduction = true;
        play("run 0.05");
        // The bullet starts 0.4 from the enemy, and its 10 damage arrives divided by 1.75, about
        // 5.71, shown as 5.7.
        Assert.Equal(100 - 10 / 1.75f, enemy.hp, 1);
        Assert.Equal("5.7", find<damage_deal>().text.text);
    }

    [Fact]
    public void penetration_keeps_the_bullet_and_ricochet_turns_it_to_the_next_enemy_in_view_until_spent()
    {
        quiet_run();
        enemy first = spawn<enemy>("zombie", 2, 0), second = spawn<enemy>("zombie", 2, 3);
        first.hp = second.hp = 100;
        stats.penetration = true;
        bullet through = shoot(1.6f, 0, 0, 10);
        play("run 0.05");
        // A penetrating bullet standing still beside the first enemy survives, with its damage cut
        // from 10 to 8.
        Assert.Equal((8f, true), (through.damage, all<bullet>().Contains(through)));
        Object.Destroy(through.gameObject);

        stats.penetration = false;
        stats.ricochet = true;
        stats.ricoshetcount = 1;
        // Puts the first enemy back where it was in case the penetration hit moved it, and refills
        // both enemies.
        first.transform.position = new Vector3(2, 0);
        first.hp = second.hp = 100;
        bullet bouncing = shoot(1.6f, 0, 20, 10);
        play("run 0.05");
        Assert.Equal(90, first.hp, 3);
        // After the first hit the bullet turns almost straight up, toward the second enemy at (2,
        // 3).
        Assert.True(bouncing.GetComponent<Rigidbody2D>().velocity.y > 19);
        play("run 0.3");
        // The bounced bullet deals 8, and with its one ricochet spent it is gone.
        Assert.Equal(92, second.hp, 3);
        Assert.Empty(all<bullet>());
    }
}
