using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Experience and levels. Each level offers three different skills as cards in control.skills_menu
/// and pauses the run until one is chosen.
/// </summary>
public class skills : MonoBehaviour
{
    public int level = 1;
    public int max_level = 10;
    public int experience;
    public int level_up = 5;

    public List<skill> choosed_skills = new List<skill>();
    public List<skill> applied_skills = new List<skill>();

    [Space(10)]
    public Slider slider;
    public Transform content;
    public GameObject card;

    private control control => FindFirstObjectByType<control>();

    /// <summary>
    /// Saves the whole run afterwards, leaving out the item being picked up.
    /// </summary>
    public void gain_exp(item item)
    {
        experience++;
        if (experience >= level_up && level < max_level)
        {
            level++;
            experience = 0;
            // Grows by half, e.g. 5 → 7 → 10.
            level_up += level_up / 2;

            List<skill> offer = System.Enum.GetValues(typeof(skill)).Cast<skill>().ToList();
            for (int i = 0; i < 3; i++)
            {
                skill skill = offer[Random.Range(0, offer.Count)];
                offer.Remove(skill);
                choosed_skills.Add(skill);
                create(skill);
            }
            control.pause_skills = true;
        }
        update_slider();
        FindFirstObjectByType<gameplay>().save(item);
    }

    /// <summary>
    /// Shows one card for the skill. choosed_skills is left to the caller.
    /// </summary>
    public void create(skill skill)
    {
        GameObject temp_card = Instantiate(card, content);
        temp_card.GetComponent<TMP_Text>().text = skill.ToString();
        temp_card.GetComponent<Button>().onClick.AddListener(() => apply_skill(skill, false));
    }

    /// <summary>
    /// load is true when gameplay.load restores a skill already taken; otherwise the player chose it
    /// and the offer closes.
    /// </summary>
    public void apply_skill(skill skill, bool load)
    {
        switch (skill)
        {
            case skill.damage: stats.damage += 0.25f; break;
            case skill.bullet_speed: stats.bullet_speed += 0.2f; break;
            case skill.rate: stats.rate -= 0.05f; break;
            case skill.reload: stats.reload -= 0.1f; break;
            case skill.speed: stats.speed += 0.5f; break;
            case skill.take: stats.take += 0.5f; break;
            case skill.invincible: stats.invincible += 0.2f; break;
            case skill.explosion: stats.explosion += 1; break;
            case skill.knockout: stats.knockout += 0.5f; break;
            case skill.shots: stats.shots += 1; break;
            case skill.bullets: stats.bullets += 2; break;
            case skill.health: stats.health += 1; break;
            case skill.penetration: stats.penetration = true; break;
            case skill.ricochet: stats.ricochet = true; stats.ricoshetcount += 1; break;
        }
        applied_skills.Add(skill);
        if (skill == skill.health) control.update_health();

        if (!load)
        {
            choosed_skills.Clear();
            foreach (Transform child in content) Destroy(child.gameObject);
            control.skills_menu.SetActive(false);
            control.pause_skills = false;
        }
    }

    public void update_slider() => slider.value = (float)experience / level_up;
}
