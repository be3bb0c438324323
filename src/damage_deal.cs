/*
 * Floating damage number: on start it shows the damage as shaking text and is pushed upward at an
 * integer angle from 80 to 99 degrees. It then fades over about one second and destroys itself.
 */
using TMPro;
using UnityEngine;
public class damage_deal : MonoBehaviour
{
    public text_tags tags;
    public TMP_Text text;
    public float force;
    public float damage;
    public float alpha = 1;
    private void Start()
    {
        tags.text_field = "<shake=0.05>" + damage.ToString() + "</shake>";
        float angle = Random.Range(80, 100) * Mathf.Deg2Rad;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * force, ForceMode2D.Impulse);
    }

    private void Update()
    {
        alpha -= Time.deltaTime;
        text.color = new Color(1, 1, 1, alpha);
        if (alpha < 0) Destroy(gameObject);
    }
}
