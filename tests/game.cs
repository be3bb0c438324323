using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts where the program starts: the menu of the example's scenes, with its own data
// folder, a fixed seed and no input held.
public abstract class game
{
    static game() => scenes.setup();

    protected game()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(1);
        Time.timeScale = 1;
        stats.clean();
        stats.killcount = 0;
        stats.auto = stats.pause = host.quit = false;
        host.release("Fire1");
        host.axis("Horizontal", 0);
        host.axis("Vertical", 0);
        host.mouse(Screen.width / 2, Screen.height / 2);
        host.load(0);
        play("run 0.1");
    }

    protected static void play(params string[] lines)
    {
        foreach (string line in lines) start.command(line);
    }

    // A new run with the spawner stopped, so that only the test's own enemies come.
    protected static void quiet_run(string weapon = "0")
    {
        play("set weapon " + weapon);
        host.click(all<UnityEngine.UI.Button>().Single(b => b.gameObject.name == "New game"));
        find<spawner>().enabled = false;
        play("run 0.1");
    }

    protected static T find<T>() where T : Object => Object.FindFirstObjectByType<T>();
    protected static T[] all<T>() where T : Object => Object.FindObjectsByType<T>(FindObjectsSortMode.None);

    protected static T spawn<T>(string prefab, float x, float y) where T : Component
    {
        gameplay gameplay = find<gameplay>();
        GameObject original = prefab == "point" ? gameplay.point : prefab == "heart" ? gameplay.heart : prefab == "magnet" ? gameplay.magnet : Resources.Load<GameObject>("prefabs/" + prefab);
        GameObject copy = Object.Instantiate(original, new Vector3(x, y), Quaternion.identity);
        return copy.GetComponent<T>();
    }

    protected static int count(Transform row) => row.Cast<Transform>().Count();
}
