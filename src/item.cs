/*
 * Pickup dropped by enemies: on spawn it hops upward and settles back at its starting height, and
 * it is drawn toward the player once take is set. On touching the player, it applies its effect by
 * type. Points grant experience, hearts heal only below the health cap, and magnets set take on
 * every point pickup in the scene.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;

public class item : MonoBehaviour
{
    public LayerMask obstacle;
    public item_type type;
    public bool take;
    public bool jumped;
    public float y;
    public float force = 5;
    Rigidbody2D rb;
    Transform player;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        player = FindFirstObjectByType<player>().transform;

        if (!jumped)
        {
            // Records the spawn height as a floor, and Update freezes the item once it falls below
            // it. The launch angle of 80 to 99 degrees is near vertical.
            y = transform.position.y;
            float angle = Random.Range(80, 100) * Mathf.Deg2Rad;
            rb.AddForce(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * force, ForceMode2D.Impulse);
            jumped = true;
        }
    }

    /// <summary>
    /// Pull speed factor. Starting negative makes a pulled item first drift away from the player,
    /// then accelerate toward it up to 3 × 25 = 75 units per second.
    /// </summary>
    public float dir = -0.5f;
    void Update()
    {
        if (transform.position.y < y)
        {
            rb.gravityScale = 0;
            rb.velocity = Vector2.zero;
        }

        if (take)
        {
            dir += Time.deltaTime;
            dir = Mathf.Clamp(dir, -0.4f, 3f);
            rb.velocity = (Vector2)(player.position - transform.position).normalized * dir * 25;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (type == item_type.point)
            {
                FindFirstObjectByType<skills>().gain_exp(this);
                Destroy(gameObject);
            }
            
            // A heart that isn't needed is not destroyed and can be collected on a later contact.
            if (type == item_type.heart)
            {
                player p = player.GetComponent<player>();
                if (p.health < p.max_health + stats.health)
                {
                    p.health++;
                    FindFirstObjectByType<control>().update_health();
                    Destroy(gameObject);
                }
            }

            if (type == item_type.magnet)
            {
                item[] items = FindObjectsByType<item>(FindObjectsSortMode.None);
                foreach (item item in items)
                {
                    if (item.type == item_type.point)
                        item.take = true;
                }

                Destroy(gameObject);
            }
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if ((obstacle.value & (1 << collision.gameObject.layer)) != 0)
        {
            Debug.Log("hit");
            Vector2 target = (transform.position - collision.transform.position).normalized;
            rb.AddForce(target * force * Time.deltaTime, ForceMode2D.Impulse);
        }
    }
}
