/*
 * Covers the level-up flow: collecting a point that pushes experience past level_up opens a paused
 * menu of three distinct skills. Choosing one applies it and restores time, and max_level stops
 * any further offers. The last test shows that picking up a point saves the run. Continue then
 * rebuilds the weapon, stats, skills, pending offers, enemies and items from that save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class skills_tests : game
{
    [Fact]
    public void a_level_up_offers_three_skills_and_pauses_until_the_chosen_one_is_applied()
    {
        quiet_run();
        skills skills = find<skills>();
        control control = find<control>();
        // One point below the threshold, so a single point item at the player causes exactly one
        // level-up, after which the next threshold is 7.
        skills.experience = skills.level_up - 1;
        spawn<item>("point", 0, 0);
        play("run 0.1");
        Assert.Equal((2, 0, 7, 3), (skills.level, skills.experience, skills.level_up, skills.choosed_skills.Distinct().Count()));
        Assert.True(control.skills_menu.activeSelf && Time.timeScale == 0);
        skill chosen = skills.choosed_skills[1];
        // The second offer is chosen so the test shows the clicked entry, not simply the first, is
        // applied.
        play($"click {chosen}", "run 0.1");
        Assert.Equal(new[] { chosen }, skills.applied_skills);
        Assert.Equal((0, 0, false, 1f), (skills.choosed_skills.Count, count(skills.content), control.skills_menu.activeSelf, Time.timeScale));
        // Applying the health skill grows the heart slots from three to four.
        skills.apply_skill(skill.health, false);
        play("run 0.1");
        Assert.Equal(4, count(control.max_health));
    }

    [Fact]
    public void no_level_rises_past_max_level()
    {
        quiet_run();
        skills skills = find<skills>();
        skills.level = skills.max_level;
        skills.experience = skills.level_up - 1;
        spawn<item>("point", 0, 0);
        play("run 0.1");
        Assert.Equal((skills.max_level, 0), (skills.level, skills.choosed_skills.Count));
        // No pause is raised once the level is capped.
        Assert.False(find<control>().pause_skills);
    }

    [Fact]
    public void a_picked_up_point_saves_the_whole_run_and_continue_restores_it()
    {
        quiet_run("1");
        skills skills = find<skills>();
        skills.apply_skill(skill.bullets, false);
        stats.killcount = 3;
        spawn<enemy>("zombie", 6, 6).hp = 4;
        spawn<item>("point", -6, 3);
        spawn<item>("magnet", 6, -4);
        skills.experience = skills.level_up - 1;
        spawn<item>("point", 0, 0);
        play("run 0.05");
        skill[] offered = skills.choosed_skills.ToArray();
        Vector3 enemy_at = find<enemy>().transform.position;

        play("press Escape", "click Menu");
        // Stats are cleared so the values asserted after Continue can only come from the save.
        stats.clean();
        stats.killcount = 0;
        play("click Continue");
        skills = find<skills>();
        Assert.Equal("auto", find<gun>().gameObject.name);
        Assert.Equal((3, 2, 2), (stats.killcount, skills.level, stats.bullets));
        Assert.Equal(new[] { skill.bullets }, skills.applied_skills);
        Assert.Equal(offered, skills.choosed_skills);
        // The pending offers come back as three menu entries, with time still stopped.
        Assert.Equal((3, 0f), (count(skills.content), Time.timeScale));
        Assert.InRange(find<control>().timeRemaining, 1199, 1200);
        enemy enemy = find<enemy>();
        Assert.Equal(("zombie", 4f), (enemy.prefab_name, enemy.hp));
        Assert.InRange(Vector3.Distance(enemy.transform.position, enemy_at), 0, 0.1f);
        // The point under the player was taken, so only the other point and the magnet return,
        // each under its prefab name and item type.
        Assert.Equal(new[] { ("magnet", item_type.magnet), ("point", item_type.point) },
            all<item>().Select(i => (i.gameObject.name, i.type)).OrderBy(i => i.name));
    }
}
