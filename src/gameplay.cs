/*
 * Restores and records a run. Awake calls load, which reads the save file and pushes each value
 * back into the spawner, HUD, player, camera, gun, skills and static stats, then respawns saved
 * enemies and items. save builds a snapshot of the live scene and writes it to disk. In load,
 * order matters: stats are cleared before applied skills are replayed, and hearts and the
 * experience slider are refreshed only after all values are set.
 */
using System.Linq;

using UnityEngine;

public class gameplay : MonoBehaviour
{
    public type type;

    public GameObject pistol;
    public GameObject auto;
    public GameObject sawed_off;

    [Space(10)]
    public GameObject point;
    public GameObject heart;
    public GameObject magnet;

    [Space(10)]
    public spawner spawner;
    public control control;
    public skills skills;
    public player player;
    private void Awake() => load();

    /// <summary>
    /// The item passed in is left out of the snapshot, so it is not restored on the next load.
    /// </summary>
    public void save(item item) => save_system.save_gameplay
        (
            type,
            spawner, control, skills, player,
            FindFirstObjectByType<gun>(),
            FindObjectsByType<enemy>(FindObjectsSortMode.None),
            FindObjectsByType<item>(FindObjectsSortMode.None).Where(i => i != item).ToArray()
        );
    public void load()
    {
        // load_game returns null when no save file exists, and data is used directly below, so a
        // save must already be written, as the menu's new_game does before loading this scene.
        gameplay_data data = save_system.load_game();

        if (data.type == type.pistol)
        {
            pistol.SetActive(true);
            auto.SetActive(false);
            sawed_off.SetActive(false);
        }
        else if (data.type == type.auto)
        {
            auto.SetActive(true);
            pistol.SetActive(false);
            sawed_off.SetActive(false);
        }
        else
        {
            sawed_off.SetActive(true);
            pistol.SetActive(false);
            auto.SetActive(false);
        }
        this.type = data.type;

        spawner.wave = data.wave;
        // The saved timer can only shorten the wave's configured time, never lengthen it: a saved
        // 12 against a configured 30 sets it to 12.
        if (data.wave_time < spawner.spawners[data.wave].time)
            spawner.spawners[data.wave].time = data.wave_time;

        control.timeRemaining = data.time;

        player.transform.position = new Vector2(data.x, data.y);
        player.health = data.health;
        player.max_health = data.max_health;

        cam.main.transform.position = new Vector3(data.cam_x, data.cam_y, cam.main.transform.position.z);

        FindFirstObjectByType<gun>().bullets = data.bullets;

        stats.killcount = data.killcount;

        skills.level = data.level;
        skills.experience = data.experience;
        // level_up is only raised, keeping the larger of the saved and current values.
        if (data.level_up > skills.level_up) skills.level_up = data.level_up;
        stats.auto = data.auto;
        control.pause_skills = data.pause;
        skills.choosed_skills.AddRange(data.choosed_skills);
        // Static stats are reset first, so replaying the applied skills rebuilds bonuses from a
        // clean base instead of stacking them on values left from an earlier run.
        stats.clean();
        foreach (skill skill in data.applied_skills) skills.apply_skill(skill, true);
        foreach (skill skill in data.choosed_skills) skills.create(skill);
        for (int i = 0; i < data.enemy.Count(); i++)
        {
            // Enemies are loaded by prefab name from the Resources path prefabs/ and then given
            // their saved position and hp.
            enemy temp_enemy = Instantiate(Resources.Load<GameObject>("prefabs/" + data.enemy[i].prefab_name)).GetComponent<enemy>();
            temp_enemy.transform.position = new Vector2(data.enemy[i].x, data.enemy[i].y);
            temp_enemy.hp = data.enemy[i].hp;
        }

        for (int i = 0; i < data.item.Count(); i++)
        {
            // Each item comes back from its own prefab: point, heart, else magnet.
            item temp_item = data.item[i].type == item_type.point ? Instantiate(point).GetComponent<item>() : data.item[i].type == item_type.heart ? Instantiate(heart).GetComponent<item>() : Instantiate(magnet).GetComponent<item>();
            temp_item.type = data.item[i].type;
            temp_item.transform.position = new Vector2(data.item[i].x, data.item[i].y);
            temp_item.take = data.item[i].take;
            temp_item.jumped = data.item[i].jumped;
            temp_item.y = data.item[i].y_y;
            temp_item.dir = data.item[i].dir;
        }

        control.update_health();
        skills.update_slider();

        // If stats.pause is already set, time is frozen at once instead of waiting for control's
        // next Update.
        if (stats.pause) Time.timeScale = 0;
    }
}
