/*
 * Keeps its object alive across scene loads, then loads the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrewarmGameMusic : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
        SceneManager.LoadScene("main scene");
        
    }
}
