/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;

public class dont_destroy : MonoBehaviour
{
    private void Awake() => DontDestroyOnLoad(gameObject);
}
