/// <summary>
/// Serializable record of a whole run that JsonUtility writes to and reads from the save file. One
/// constructor builds a new-game record from mode, time and health, with level 1 and empty arrays.
/// The other copies state from live scene objects, the static stats and the spawner's current wave.
/// </summary>
[System.Serializable]
public class gameplay_data
{
    public type type;
    public float time;
    public float x;
    public float y;
    public float cam_x;
    public float cam_y;
    public int health;
    public int max_health;
    public int bullets;
    public int killcount;
    public int level;
    public int experience;
    public int level_up;
    public bool auto;
    public bool pause;
    public int wave;
    public float wave_time;
    public skill[] applied_skills;
    public skill[] choosed_skills;
    public enemy_data[] enemy;
    public item_data[] item;

    public gameplay_data(type type, float time, int health)
    {
        this.type = type;
        this.time = time;
        this.health = health;
        // A new game starts at full health, so the cap equals the starting health.
        max_health = health;

        wave_time = time;
        level = 1;

        // Arrays start empty rather than null, so the loops in load run zero times on a fresh
        // save.
        applied_skills = new skill[0];
        choosed_skills = new skill[0];
        enemy = new enemy_data[0];
        item = new item_data[0];
    }

    public gameplay_data(type type, spawner spawner, control control, skills skills, player player, gun gun, enemy[] enemy, item[] item)
    {
        this.type = type;
        time = control.timeRemaining;

        x = player.transform.position.x;
        y = player.transform.position.y;

        cam_x = cam.main.transform.position.x;
        cam_y = cam.main.transform.position.y;

        health = player.health;

        max_health = player.max_health;
        bullets = gun.bullets;
        killcount = stats.killcount;
        level = skills.level;
        experience = skills.experience;
        level_up = skills.level_up;
        auto = stats.auto;
        pause = control.pause_skills;
        wave = spawner.wave;
        // Only the current wave's remaining time is kept, and load restores it into the same wave
        // index.
        wave_time = spawner.spawners[spawner.wave].time;

        applied_skills = skills.applied_skills.ToArray();
        choosed_skills = skills.choosed_skills.ToArray();

        this.enemy = new enemy_data[enemy.Length];
        this.item = new item_data[item.Length];
        for (int i = 0; i < enemy.Length; i++)
            this.enemy[i] = new enemy_data(enemy[i]);
        for (int i = 0; i < item.Length; i++)
            this.item[i] = new item_data(item[i]);
    }
}
