/*
 * Handles a projectile's hits: on touching an object tagged Enemy it deals damage, spawns a hit
 * effect and a floating number, and pushes the enemy away from the player. It then dies, keeps
 * flying with less damage, or turns toward the nearest on-screen enemy. Ricochet settings are
 * copied from the static stats once in Awake, so later changes to stats do not reach bullets
 * already alive. A bullet also destroys itself once no camera can see it.
 */
using UnityEngine;
public class bullet : MonoBehaviour
{
    public GameObject effect;
    public GameObject damage_deal;
    [Space(10)]
    public float knockout;
    public float damage;
    public bool reduction;

    private bool ricochet;
    private int ricochet_count;
    private void Awake()
    {
        ricochet = stats.ricochet;
        if (ricochet) ricochet_count = stats.ricoshetcount;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            enemy temp_enemy = collision.GetComponent<enemy>();
            // With reduction, damage is divided by 0.35 times the enemy-to-player distance and
            // clamped to at least 1 and at most its current value; for example, damage 10 at
            // distance 10 gives 10 / 3.5 ≈ 2.86. The result is written back into the field, so
            // later hits from the same bullet start from the reduced value.
            damage = reduction ? Mathf.Clamp(damage / (Vector3.Distance(temp_enemy.transform.position, FindFirstObjectByType<player>().transform.position) * 0.35f), 1, damage) : damage;
            Instantiate(effect, transform.position, transform.rotation);
            // The shown number is rounded to one decimal place, so 2.857 appears as 2.9.
            Instantiate(damage_deal, transform.position, Quaternion.Euler(Vector3.zero)).GetComponent<damage_deal>().damage = Mathf.Round(damage * 10) / 10;
            
            temp_enemy.hp -= damage;
            temp_enemy.force += ((Vector2)(temp_enemy.transform.position - FindFirstObjectByType<player>().transform.position).normalized) * (knockout + stats.knockout);
            temp_enemy.hit();

            // A bullet with neither penetration nor ricochet is removed after its first hit;
            // Destroy takes effect at the end of the frame, so the lines below still run.
            if (!stats.penetration && !ricochet) Destroy(gameObject);
            
            if (stats.penetration) damage *= 0.8f;

            if (ricochet)
            {
                // Ignoring the collider just hit keeps the redirected bullet from striking the
                // same enemy again.
                Physics2D.IgnoreCollision(GetComponent<CircleCollider2D>(), collision);
                damage *= 0.8f;
                Camera cam = Camera.main;

                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

                float closestDistance = Mathf.Infinity;
                Transform closestEnemy = null;

                foreach (GameObject enemy in enemies)
                {
                    if (enemy != collision.gameObject)
                    {
                        Vector3 enemyPosition = cam.WorldToViewportPoint(enemy.transform.position);
                        // Only enemies inside the viewport rectangle and in front of the camera
                        // can become the next target.
                        if (enemyPosition.x > 0f && enemyPosition.x < 1f && enemyPosition.y > 0f && enemyPosition.y < 1f && enemyPosition.z > 0f)
                        {
                            float distanceToEnemy = Vector3.Distance(transform.position, enemy.transform.position);
                            if (distanceToEnemy < closestDistance)
                            {
                                closestDistance = distanceToEnemy;
                                closestEnemy = enemy.transform;
                            }
                        }
                    }
                }

                if (closestEnemy != null)
                {
                    Vector3 newDirection = (closestEnemy.position - transform.position).normalized;
                    float angle = Mathf.Atan2(newDirection.y, newDirection.x) * Mathf.Rad2Deg;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                    Vector2 currentVelocity = GetComponent<Rigidbody2D>().velocity;
                    float newAngle = angle * Mathf.Deg2Rad;
                    Vector2 newVelocity = new Vector2(Mathf.Cos(newAngle), Mathf.Sin(newAngle)) * currentVelocity.magnitude;

                    GetComponent<Rigidbody2D>().velocity = newVelocity;
                    // Each redirect spends one ricochet, and at zero ricochet is switched off, so
                    // the bullet then acts as a plain shot.
                    ricochet_count--;

                    if (ricochet_count == 0) ricochet = false;
                }
            }
        }
    }
    private void OnBecameInvisible() => Destroy(gameObject);
}
