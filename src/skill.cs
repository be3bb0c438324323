/// <summary>
/// One member for each bonus of stats that a skill gives. Saved by number in gameplay_data.
/// </summary>
public enum skill
{
    damage,
    bullet_speed,
    rate,
    reload,
    speed,
    take,
    invincible,
    explosion,
    knockout,
    shots,
    bullets,
    health,
    penetration,
    ricochet
}
