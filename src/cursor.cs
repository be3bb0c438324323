/*
 * Hides the system cursor and moves this object a tenth of the way toward the mouse's world point
 * each frame, so it trails the pointer.
 */
using UnityEngine;
public class cursor : MonoBehaviour
{
    private Camera camera => cam.main;
    private void Awake() => Cursor.visible = false;
    private void Update()
    {
        Vector3 target = camera.ScreenToWorldPoint(Input.mousePosition);
        target.z = 0;
        transform.position = Vector3.Lerp(transform.position, target, 0.1f);
    }
}
