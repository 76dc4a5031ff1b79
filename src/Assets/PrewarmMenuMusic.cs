/*
 * Keeps its object alive across scene loads, then loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrewarmMenuMusic : MonoBehaviour
{

    void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
        SceneManager.LoadScene("menu");
    }
}
