/*
 * Moves a player across the horizontal plane from two named input axes until the game is finished.
 * It also keeps a short-lived vibration level set by contact with other players or walls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Move : MonoBehaviour
{
    public float speed;

    public string axe_horizontal;   // Récupération du nom de l'axe horizontal retourner par Input
    public string axe_vertical;        //récupération du nom de l'axe vertical retourner par Input

    public float vibration_strength;

    float actual_vibration = 0;
    float time_stop_vibrate;
    float timevibrate = 0.2f;
    // Update is called once per frame
    void Update()
    {
        if (GameManager.GameFinished == false)
        {
            float moveH = Input.GetAxis(axe_horizontal);
            float moveV = Input.GetAxis(axe_vertical);

            // Normalizing makes diagonal input as fast as straight input, and a zero vector stays
            // zero, so the player stops when there is no input.
            transform.position += (Vector3.right * moveH + Vector3.forward * moveV).normalized *
                                speed * Time.deltaTime;
            if (actual_vibration != 0 && time_stop_vibrate <= Time.time)
            {
                actual_vibration = 0;
            }
        }
    }

    private void OnCollisionStay(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            // Player contact sets double strength and extends the timer on every frame of contact.
            // Wall contact sets the base level only when nothing stronger is active, so it never
            // lowers a player bump.
            actual_vibration = vibration_strength * 2;
            time_stop_vibrate = Time.time + timevibrate;
        }
        else if(other.collider.CompareTag("Mur"))
        {
            if (actual_vibration <= vibration_strength)
            {
                actual_vibration = vibration_strength;
                time_stop_vibrate = Time.time + timevibrate;
            }
            
        }
    }

    private void OnDestroy()
    {
        actual_vibration = 0;
    }
}
