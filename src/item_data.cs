/// <summary>
/// Serializable snapshot of one pickup: its type, position and the take, jumped, y and dir fields,
/// copied onto a new instance on load.
/// </summary>
[System.Serializable]
public class item_data
{
    public item_type type;
    public float x;
    public float y;

    public bool take;
    public bool jumped;
    public float y_y;
    public float dir;
    public item_data(item item)
    {
        type = item.type;
        x = item.transform.position.x;
        y = item.transform.position.y;
        take = item.take;
        jumped = item.jumped;
        y_y = item.y;
        dir = item.dir;
    }
}
