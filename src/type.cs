/// <summary>
/// The weapon of a run, in the order of the menu's list.
/// </summary>
public enum type
{
    pistol,
    auto,
    sawed_off
}
