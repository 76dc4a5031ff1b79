/*
 * DestroyMusic destroys one object found with the Music tag.
 */
using UnityEngine;

public class DestroyMenuMusic : MonoBehaviour
{
    public void DestroyMusic()
    {
        Destroy(GameObject.FindGameObjectWithTag("Music"));
    }
}
