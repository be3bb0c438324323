/*
 * Drives the player's weapon each frame: it counts down the fire cooldown, fires fans of bullets
 * from a magazine while Fire1 is held, and reloads when not firing. It aims at the mouse or, in
 * auto mode, at the nearest on-screen enemy. The same aim point pulls the main camera toward the
 * midpoint between gun and target. Upgrades in the static stats class are added to or multiply the
 * local values at every use, so the serialized fields act as base values.
 */
using UnityEngine;
using UnityEngine.UI;

public class gun : MonoBehaviour
{
    public RectTransform cursor;
    public RectTransform cursor_image;
    public GameObject bullet;

    [Space(10)]
    public int shots = 1;
    public int bullets = 7;
    public int max_bullets = 7;

    [Space(10)]
    public float damage = 15f;
    public float rate = 0.5f;
    public float speed = 30f;
    public float spread = 15f;

    public float reload = 1f;
    public float knockout = 1f;

    [Space(10)]
    public bool reduction;

    [Space(10)]
    public Vector4 camera_clamp;
    private new Camera camera => Camera.main;

    float timer;
    float cur_reload;
    bool reloading;

    /// <summary>
    /// Written at the end of Update and read by the fire check at the start of the next one, so
    /// auto firing uses the previous frame's search result.
    /// </summary>
    bool target_found;

    SpriteRenderer player;
    SpriteRenderer sprite;

    void Awake()
    {
        player = transform.parent.GetComponent<SpriteRenderer>();
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (Input.GetButtonDown("Auto") && !stats.pause)
            stats.auto = !stats.auto;

        // Holding Fire1 with ammo cancels any reload in progress. In auto mode, the gun only fires
        // when an enemy was visible last frame. With no ammo, the else branch starts a reload.
        if (Input.GetButton("Fire1") && bullets > 0 && !stats.pause && (!stats.auto || target_found))
        {
            reloading = false;

            if (timer <= 0 && bullets > 0)
            {
                float bullet_spread;

                for (int i = 0; i < (shots + stats.shots); ++i)
                {
                    bullet_spread = spread / (shots + stats.shots);
                    // Bullets are spaced evenly across the spread. With spread 15 and 3 shots, the
                    // spacing is 5 and the angles are -5, 0 and 5; a single shot goes straight at
                    // 0.
                    float bullet_dir = -spread / 2 + (bullet_spread / 2) + bullet_spread * i;

                    GameObject obj = Instantiate(
                        bullet,
                        transform.position + transform.right,
                        transform.rotation
                    );

                    bullet b = obj.GetComponent<bullet>();
                    b.transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z + bullet_dir);
                    b.reduction = reduction;
                    b.damage = damage * stats.damage;
                    b.knockout = knockout + stats.knockout;
                    b.GetComponent<Rigidbody2D>().velocity = b.transform.right * speed * stats.bullet_speed;
                }

                timer = rate + stats.rate;

                bullets--;
            }
        }
        else if (bullets < max_bullets + stats.bullets)
            reloading = true;

        if (reloading)
        {
            cur_reload -= Time.deltaTime;
            cursor_image.eulerAngles = new Vector3(0, 0, (1 - cur_reload / reload) * 360);
            if (cur_reload < 0)
            {
                bullets = max_bullets + stats.bullets;
                reloading = false;
            }
        }
        else
            cur_reload = reload + stats.reload;

        if (transform.right.x < 0)
        {
            sprite.flipY = true;
            player.flipX = false;
        }
        else
        {
            sprite.flipY = false;
            player.flipX = true;
        }


        Vector3 target = cursor.transform.position;
        float rot_z;
        Vector3 cam_pos;

        target_found = false;
        if (stats.auto && !stats.pause)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

            float closestDistance = Mathf.Infinity;
            Vector3 closestEnemy = Vector3.zero;

            foreach (GameObject enemy in enemies)
            {
                Vector3 screenPos = camera.WorldToViewportPoint(enemy.transform.position);
                if (screenPos.x > 0f && screenPos.x < 1f && screenPos.y > 0f && screenPos.y < 1f && screenPos.z > 0f)
                {
                    float distance = Vector3.Distance(transform.position, enemy.transform.position);

                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestEnemy = enemy.transform.position;
                        target_found = true;
                    }
                }
            }

            // closestEnemy stays at Vector3.zero when no enemy was in view. That selects plain
            // mouse aim and hides the cursor image.
            if (closestEnemy == Vector3.zero)
            {
                target = camera.ScreenToWorldPoint(Input.mousePosition);
                target.z = 0;
            }
            else
            {
                // Uses unscaled time, so the lock-on slide ignores Time.timeScale.
                cursor.transform.position = Vector3.Lerp(cursor.transform.position, closestEnemy, 20 * Time.unscaledDeltaTime);
                target = cursor.transform.position;
            }

            cursor_image.GetComponent<Image>().enabled = closestEnemy != Vector3.zero;

            rot_z = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg;
            cam_pos = (transform.position + target) / 2;
        }
        else
        {
            cursor_image.GetComponent<Image>().enabled = true;
            target = camera.ScreenToWorldPoint(Input.mousePosition);
            target.z = 0;
            cursor.transform.position = Vector3.Lerp(cursor.transform.position, target, 0.1f);

            rot_z = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg;
            cam_pos = (transform.position + target) / 2;
        }

        // Keeps the camera within one unit of the gun on each axis, then inside camera_clamp (x to
        // y horizontally, z to w vertically). A gun at (0,0) aiming at (6,2) gives midpoint (3,1),
        // which is clamped to (1,1).
        cam_pos.x = Mathf.Clamp(cam_pos.x, transform.position.x - 1, transform.position.x + 1);
        cam_pos.y = Mathf.Clamp(cam_pos.y, transform.position.y - 1, transform.position.y + 1);
        cam_pos.z = camera.transform.position.z;

        float cam_x = Mathf.Clamp(cam_pos.x, camera_clamp.x, camera_clamp.y);
        float cam_y = Mathf.Clamp(cam_pos.y, camera_clamp.z, camera_clamp.w);

        camera.transform.position = Vector3.Lerp(camera.transform.position, new Vector3(cam_x, cam_y, cam_pos.z), Time.deltaTime * 5);
        transform.rotation = Quaternion.Euler(0, 0, rot_z);
    }
}
