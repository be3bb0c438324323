/*
 * Enemy that steers straight at the player on each physics step and flashes red when hit, fading
 * back to white. Once hp drops to zero or below, it counts a kill, spawns pickup prefabs and
 * destroys itself. Knockback from outside arrives through force, which decays back to zero.
 */
using System;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class enemy : MonoBehaviour
{
    public float hp = 10;
    public float speed = 1;

    [HideInInspector] public Vector2 force = Vector2.zero;
    public string prefab_name;

    public bool boss;

    public GameObject point;
    public GameObject heart;
    public GameObject magnet;

    Rigidbody2D rb;
    Transform player;
    SpriteRenderer sprite;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();

        player = FindFirstObjectByType<player>().transform;
    }

    void Update()
    {
        if (sprite.color != Color.white)
            sprite.color = Color.Lerp(sprite.color, Color.white, 10 * Time.deltaTime);

        if (hp <= 0)
            death();

        if (player.position.x > transform.position.x)
            sprite.flipX = true;
        else
            sprite.flipX = false;
    }

    void FixedUpdate()
    {
        // Force shrinks by 5% per physics step and is added to the unit chase direction before
        // scaling by speed, so knockback strength also grows with speed.
        force = Vector2.Lerp(force, Vector2.zero, 0.05f);
        rb.velocity = ((Vector2)(player.position - transform.position).normalized + force) * speed;
    }

    public void hit()
    {
        sprite.color = Color.red;
    }

    void death()
    {
        stats.killcount++;

        if (boss)
        {
            for (int i = 0; i < 10; ++i)
                Instantiate(point, transform.position, transform.rotation);

            Instantiate(heart, transform.position, transform.rotation);
            Instantiate(magnet, transform.position, transform.rotation);
        }
        else
        {
            Instantiate(point, transform.position, transform.rotation);

            // Range(0,100) <= 0.7 gives roughly a 0.7% chance of a heart drop. The magnet check
            // below gives about 0.5%.
            if (UnityEngine.Random.Range(0f, 100f) <= 0.7f)
                Instantiate(heart, transform.position, transform.rotation);

            if (UnityEngine.Random.Range(0f, 100f) <= 0.5f)
                Instantiate(magnet, transform.position, transform.rotation);
        }

        Destroy(gameObject);
    }
}
