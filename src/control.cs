/*
 * Runs the in-game HUD and round flow: each frame it refreshes the level, kill and ammo texts,
 * counts the round timer down, and switches the game's pause on or off through Time.timeScale and
 * stats.pause. When the timer runs out, the spawner is disabled and the player gets annihilation.
 * Five seconds later the victory screen shows and the save file is deleted. end shows the lose
 * screen, and update_health rebuilds the heart icons from player and stats values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class control : MonoBehaviour
{
    public float timeRemaining = 10*60;
    public TextMeshProUGUI level;
    public TextMeshProUGUI killcount;
    public TextMeshProUGUI countdown;
    public TextMeshProUGUI bulletcount;
    public TextMeshProUGUI cursorbulletcount;
    [Space(10)]
    public Transform health;
    public Transform max_health;
    public GameObject skills_menu;
    public GameObject victory;
    public GameObject lose;
    public GameObject menu;
    public GameObject settings;
    public GameObject heart;
    public GameObject empty_heart;
    public spawner spawner;
    public player player;
    public skills skills;
    public gun gun;
    public bool pause_skills;
    public bool pause_menu;

    private bool game_end;
    private float game_end_timer = 5;
    private bool pause;
    private void Start()
    {
        gun = FindFirstObjectByType<gun>();
        Application.targetFrameRate = 0;
        QualitySettings.vSyncCount = 0;
        Cursor.visible = false;
        update_health();
    }
    private void Update()
    {
        level.text = (skills.level == skills.max_level ? "max" : skills.level.ToString()) + " level";
        killcount.text = stats.killcount.ToString();
        // Ammo shows current bullets over capacity, which is the gun's base magazine plus the
        // bonus from stats.
        bulletcount.text = gun.bullets.ToString()+"/"+ (gun.max_bullets+stats.bullets).ToString();
        cursorbulletcount.text = gun.bullets.ToString();
        timeRemaining -= Time.deltaTime;
        if (timeRemaining > 0)
        {
            int minutes = Mathf.FloorToInt(timeRemaining / 60);
            // For example, 125.7 seconds left gives 2 minutes and 5 seconds, shown as 02:05.
            int seconds = Mathf.FloorToInt(timeRemaining % 60);
            countdown.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else if(!game_end)
        {
            countdown.text = "ПОБЕДА";
            spawner.enabled = false;
            player.annihilation = true;
            game_end = true;
        }
        if(game_end) game_end_timer -= Time.deltaTime;
        // Once the five-second delay is over, this block runs every frame, keeping the pause and
        // the victory screen on.
        if (game_end_timer <= 0)
        {
            pause = true;
            victory.SetActive(true);
            save_system.delete();
        }
        // Вызвать меню
        if (Input.GetKeyDown(KeyCode.Escape) && !game_end)
        {
            pause_menu = !pause_menu;
            menu.SetActive(pause_menu);
            settings.SetActive(false);
        }

        // Пауза
        if (pause_skills || pause_menu || pause)
        {
            stats.pause = true;
            Time.timeScale = 0;
            // While the pause menu is open the skills menu is hidden, and it returns when the menu
            // closes.
            if (pause_skills) skills_menu.SetActive(!pause_menu);
        }
        else
        {
            stats.pause = false;
            Time.timeScale = 1;
        }
    }
    public void end()
    {
        pause = true;
        lose.SetActive(true);
    }
    public void remove_pause() => pause_menu = false;
    public void update_health()
    {
        // Both rows are cleared and rebuilt from scratch: capacity is player.max_health plus the
        // stats health bonus, and filled hearts equal player.health.
        foreach(Transform child in max_health.transform) Destroy(child.gameObject);
        for (int i = 0; i < player.max_health + stats.health; i++) Instantiate(empty_heart, max_health);

        foreach (Transform child in health.transform) Destroy(child.gameObject);
        for (int i = 0; i < player.health; i++) Instantiate(heart, health);
    }
}
