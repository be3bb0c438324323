/// <summary>
/// The kinds of pickup an item can be; scenes.item gives one each to the point, heart and magnet
/// prefabs.
/// </summary>
public enum item_type
{
    point,
    heart,
    magnet
}
