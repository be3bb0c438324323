/// <summary>
/// Serializable snapshot of one enemy: prefab name, 2D position and current hp, read back when a
/// save is loaded.
/// </summary>
[System.Serializable]
public class enemy_data
{
    public string prefab_name;
    public float x;
    public float y;
    public float hp;

    public enemy_data(enemy enemy)
    {
        prefab_name = enemy.prefab_name;
        x = enemy.transform.position.x;
        y = enemy.transform.position.y;
        hp = enemy.hp;
    }
}
