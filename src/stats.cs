/// <summary>
/// The bonuses that skills give, added to (or, for damage and bullet_speed, multiplied with) the
/// base values, and the state of the run.
/// </summary>
public static class stats
{
    public static float damage = 1;
    public static float bullet_speed = 1;
    public static float rate;
    public static float reload;
    public static float speed;
    public static float take;
    public static float invincible;
    public static float explosion;
    public static float knockout;

    public static int shots;
    public static int bullets;
    public static int health;
    public static int ricoshetcount;

    public static bool penetration;
    public static bool ricochet;

    public static int killcount;
    public static bool auto;
    public static bool pause;

    /// <summary>
    /// Puts the skill bonuses back to their defaults. killcount, auto and pause stay as they are.
    /// </summary>
    public static void clean()
    {
        damage = 1;
        bullet_speed = 1;
        rate = reload = speed = take = invincible = explosion = knockout = 0;
        shots = bullets = health = ricoshetcount = 0;
        penetration = ricochet = false;
    }
}
