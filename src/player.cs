/*
 * Moves the player from the input axes, pulls nearby pickups toward it, and handles damage. A hit
 * costs one health, pushes nearby enemies away and starts an invincibility window. While
 * annihilation is on, a circle grows from the player and kills every enemy it overlaps. The pickup
 * radius also sets the Light2D radius, and reaching zero health calls control.end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Rigidbody2D))]
public class player : MonoBehaviour
{
    public LayerMask item_layer;
    public LayerMask enemy_layer;

    public GameObject annihilation_effect;

    [Space(10)]
    public int health = 3;
    public int max_health = 3;
    public float speed = 3;

    public float invincible = 1;
    public float explosion = 5;
    public float take = 2;

    /// <summary>
    /// Setting this to true spawns a new effect as a child and restarts the circle each time.
    /// </summary>
    [HideInInspector] public bool _annihilation;
    public bool annihilation
    {
        get { return _annihilation; }
        set {
            _annihilation = value;

            if (_annihilation)
            {
                annihilation_radius = 1;
                Instantiate(annihilation_effect, transform);
            }
        }
    }

    control control;
    Rigidbody2D rb;

    bool hittable = true;
    float invincible_timer = 0;
    float annihilation_radius = 1;
    /// <summary>
    /// Growing at 20 units per second from 1, the circle reaches 100 after about 5 seconds, which
    /// turns annihilation off.
    /// </summary>
    float max_annihilation_radius = 100;

    void Awake()
    {
        control = FindFirstObjectByType<control>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        GetComponent<Animator>().SetBool("hit", !hittable);
        GetComponent<Light2D>().pointLightOuterRadius = take + stats.take;

        rb.velocity = new Vector2(
            Input.GetAxis("Horizontal") * (speed + stats.speed),
            Input.GetAxis("Vertical") * (speed + stats.speed)
        );

        Collider2D[] objects = Physics2D.OverlapCircleAll(transform.position, take + stats.take, item_layer);
        foreach (Collider2D collision in objects)
        {
            item item = collision.GetComponent<item>();

            // Hearts are only pulled in while health is below the cap; other item types are always
            // pulled.
            if (item.type == item_type.heart && health < max_health + stats.health)
                item.take = true;
            else if (item.type != item_type.heart)
                item.take = true;
        }

        // Checked every frame, so control.end is called on each frame while health stays at zero.
        if (health == 0)
            control.end();

        if (!hittable)
        {
            invincible_timer -= Time.deltaTime;

            if (invincible_timer < 0)
                hittable = true;
        }

        if (annihilation)
        {
            Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, annihilation_radius, enemy_layer);
            // Subtracting 999 drives hp to zero or below, and the enemy's own Update then runs its
            // death drop.
            foreach (Collider2D enemy in enemies)
                enemy.GetComponent<enemy>().hp -= 999;

            annihilation_radius += 20 * Time.deltaTime;
            if (annihilation_radius >= max_annihilation_radius)
                annihilation = false;
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
            hit();
    }

    public void hit()
    {
        if (hittable)
        {
            invincible_timer = invincible + stats.invincible;
            health--;

            control.update_health();

            Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, 10, enemy_layer);
            foreach (Collider2D enemy in enemies)
            {
                Vector2 difference = (Vector2)enemy.transform.position - (Vector2)transform.position;
                // Pushes each enemy away from the player, scaled inversely by distance. With
                // explosion 5 and no bonus, an enemy 2 units away gains 2.5 of force. The
                // magnitude check avoids dividing by zero for an enemy at the same position.
                if (difference.magnitude > 0)
                    enemy.GetComponent<enemy>().force += (Vector2)(transform.position - enemy.transform.position).normalized * -(explosion + stats.explosion) / difference.magnitude;
            }

            hittable = false;
        }
    }
}
