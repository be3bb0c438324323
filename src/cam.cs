/*
 * Exposes Camera.main through a static property so other scripts can write cam.main.
 */
using UnityEngine;
public class cam : MonoBehaviour
{
    public static Camera main => Camera.main;
}
