/*
 * Loads a scene by build index, for UI buttons that pass that index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class load_scene : MonoBehaviour
{
    public void load(int scene) => SceneManager.LoadScene(scene);
}
