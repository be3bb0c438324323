/*
 * Play-mode tests drive the game scene through the inherited helpers and check world behaviour
 * after each run of simulated time: enemy knockback, tint and drops, item hopping and pickup,
 * damage popups, wave spawning and the three joystick kinds. Each test changes fields directly to
 * force a case, such as zero hp, low health or a shortened wave timer. It then plays commands and
 * asserts on the resulting state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class world_tests : game
{
    [Fact]
    public void an_enemy_chases_fades_its_knockback_and_red_and_drops_on_death()
    {
        quiet_run();
        enemy enemy = spawn<enemy>("zombie", 5, 0);
        enemy.force = new Vector2(4, 0);
        enemy.hit();
        play("run 2");
        // The knockback force of 4 must move the enemy left toward the player at the origin and
        // decay below 0.5 within two seconds.
        Assert.True(enemy.transform.position.x < 5 && enemy.force.magnitude < 0.5f);
        // A high green channel shows the red tint from hit() has faded back.
        Assert.True(enemy.GetComponent<SpriteRenderer>().color.g > 0.9f);
        enemy.hp = 0;
        spawn<enemy>("boss", -5, 0).hp = 0;
        play("run 0.1");
        Assert.Equal(2, stats.killcount);
        Assert.Empty(all<enemy>());
        // Both deaths together must leave eleven point items, one heart and one magnet in the
        // scene.
        Assert.Equal((11, 1, 1), (all<item>().Count(i => i.type == item_type.point), all<item>().Count(i => i.type == item_type.heart), all<item>().Count(i => i.type == item_type.magnet)));
    }

    [Fact]
    public void items_hop_and_land_and_an_obstacle_pushes_them_off()
    {
        quiet_run();
        item item = spawn<item>("point", -4, 3);
        play("run 0.3");
        // Spawned at height 3, a rising y shows the item hopped before falling.
        Assert.True(item.transform.position.y > 3);
        play("run 1.5");
        // After landing, gravity is switched off and the item rests.
        Assert.Equal((0f, 0f), (item.GetComponent<Rigidbody2D>().gravityScale, item.GetComponent<Rigidbody2D>().velocity.magnitude));
        item pushed = spawn<item>("magnet", 3.5f, -2);
        play("run 0.05");
        // The spawn position is expected to touch an obstacle, which pushes the item toward
        // positive x.
        Assert.True(pushed.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void picked_up_a_point_gives_experience_a_heart_heals_only_when_hurt_a_magnet_pulls_points()
    {
        quiet_run();
        player player = find<player>();
        item far = spawn<item>("point", 8, 0);
        spawn<item>("point", 0, 0);
        item full = spawn<item>("heart", 0, 0);
        play("run 0.1");
        // Only the point at the origin is collected; the one at x 8 stays out of reach.
        Assert.Equal(1, find<skills>().experience);
        // At full health the heart is not consumed.
        Assert.Contains(full, all<item>());
        player.health = 2;
        spawn<item>("heart", 0, 0);
        spawn<item>("magnet", 0, 0);
        play("run 0.1");
        Assert.Equal(3, player.health);
        // The magnet marks even the distant point for collection.
        Assert.True(far.take);
    }

    [Fact]
    public void a_damage_popup_shows_its_number_shakes_rises_and_fades_out_in_a_second()
    {
        quiet_run();
        GameObject popup = Object.Instantiate(find<gun>().bullet.GetComponent<bullet>().damage_deal);
        damage_deal deal = popup.GetComponent<damage_deal>();
        deal.damage = 5.7f;
        play("run 0.1");
        Assert.Equal("5.7", deal.text.text);
        // The popup text is displaced by a small nonzero offset while it shakes.
        Assert.InRange(((RectTransform)deal.text.transform).anchoredPosition.magnitude, 0.0001f, 0.05f);
        Assert.True(popup.GetComponent<Rigidbody2D>().velocity.y > 0 && deal.alpha < 1);
        deal.tags.text_field = "plain";
        Vector2 rest = ((RectTransform)deal.text.transform).anchoredPosition;
        play("run 0.1");
        // By 0.2 seconds the shake has stopped, so the position stays put, and the text follows
        // the changed tag field.
        Assert.Equal(("plain", rest), (deal.text.text, ((RectTransform)deal.text.transform).anchoredPosition));
        play("run 1");
        Assert.DoesNotContain(deal, all<damage_deal>());
    }

    [Fact]
    public void the_spawner_spawns_its_wave_away_from_the_player_then_moves_to_the_next_and_stays_on_the_last()
    {
        play("click New game");
        spawner spawner = find<spawner>();
        // The first enemy appears about 12 units from the player.
        Assert.InRange(all<enemy>().Single().transform.position.magnitude, 11.9f, 12.1f);
        spawner.spawners[0].time = 0.5f;
        play("run 1");
        Assert.Equal(1, spawner.wave);
        spawner.wave = spawner.spawners.Length - 1;
        spawner.spawners[spawner.wave].time = 0.1f;
        play("run 1");
        // The wave index stays on the last spawner instead of running past the array.
        Assert.Equal(spawner.spawners.Length - 1, spawner.wave);
    }

    [Fact]
    public void the_joysticks_follow_a_press_drag_and_release()
    {
        play("click New game", "mouse 250 200", "hold fixed", "mouse 400 200");
        Joystick fixed_stick = find<FixedJoystick>();
        Assert.Equal((1f, 0f), (fixed_stick.Direction.x, fixed_stick.Direction.y));
        play("release fixed", "mouse 900 300", "hold floating", "mouse 900 350");
        Joystick floating = find<FloatingJoystick>();
        // The floating background stays at the press point x 900, and a 50-pixel downward drag
        // gives half strength upward.
        Assert.Equal((0f, 0.5f, 900f), (floating.Direction.x, floating.Direction.y, floating.background.anchoredPosition.x));
        play("release floating", "mouse 1700 200", "hold dynamic", "mouse 1950 200");
        Joystick dynamic = find<DynamicJoystick>();
        // A 250-pixel drag saturates the direction and pulls the dynamic background along to x
        // 1850.
        Assert.Equal((1f, 1850f), (dynamic.Direction.x, dynamic.background.anchoredPosition.x));
        play("release dynamic");
        Assert.Equal((0f, false, false), (dynamic.Direction.magnitude, dynamic.background.gameObject.activeSelf, floating.background.gameObject.activeSelf));
        Assert.Equal(Vector2.zero, fixed_stick.Direction);
    }
}
