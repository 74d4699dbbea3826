/*
 * Reloads the active scene by name when a collider tagged "Player" enters this object's 2D
 * trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets._2D
{
    public class Restarter : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Player")
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
