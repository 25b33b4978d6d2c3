/*
 * Reloads the active scene by name, restarting it from scratch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class regen : MonoBehaviour
{
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
