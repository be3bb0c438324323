/*
 * Main-menu controller: toggles store the chosen mode, and new_game writes a fresh save from them
 * before loading scene 1, while continue_game loads scene 1 and leaves the existing save file to
 * be read there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class app_control : MonoBehaviour
{
    public float time = 1200;
    public int health = 3;

    public Button button_continue;
    public bool fast;
    public bool hard;
    public type type;

    public void quit() => Application.Quit();
    private void Awake()
    {
        if (button_continue != null) button_continue.interactable = save_system.exist();
    }
    public void set_type(int value) => this.type = (type)value;
    public void set_fast(bool value) => fast = value;
    public void set_hard(bool value) => hard = value;

    public void continue_game() => SceneManager.LoadScene(1);
    public void new_game()
    {
        // Fast mode forces 300 seconds and hard mode forces a single heart, overriding the
        // inspector values.
        save_system.create(type, fast ? 5 * 60 : time, hard ? 1 : health);
        SceneManager.LoadScene(1);
    }
}
