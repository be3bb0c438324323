using UnityEngine;

/// <summary>
/// Spawns the current wave's enemies a set distance from the player, every rate seconds, and moves
/// to the next wave when the current one's time runs out. The last wave goes on.
/// </summary>
public class spawner : MonoBehaviour
{
    [System.Serializable]
    public class spawner_wave
    {
        public float time;
        public float rate;
        public GameObject[] enemies;
    }

    public int wave;
    public spawner_wave[] spawners;
    public float distance = 12;

    private float timer;
    private Transform player;

    private void Awake() => player = FindFirstObjectByType<player>().transform;

    private void Update()
    {
        spawner_wave current = spawners[wave];
        current.time -= Time.deltaTime;
        if (current.time <= 0 && wave < spawners.Length - 1) wave++;

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = current.rate;
            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            GameObject enemy = Instantiate(current.enemies[Random.Range(0, current.enemies.Length)]);
            enemy.transform.position = player.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * distance;
        }
    }
}
