/*
 * Spawns the persistent prefab only when no dont_destroy instance exists yet, so reloading a scene
 * adds no duplicates.
 */
using UnityEngine;

public class dont_destroy_control : MonoBehaviour
{
    public GameObject dont_destroy;
    private void Start()
    {
        if (FindAnyObjectByType<dont_destroy>() == null) Instantiate(dont_destroy);
    }
}
