/*
 * Shuttles a rigidbody between two marker objects: Start places it on firstPoint and pushes it
 * with speed, and touching the far point reverses the push and turns it 180 degrees.
 */
using UnityEngine;

public class BetweenTwoPoint : MonoBehaviour
{
    public GameObject firstPoint;
    public GameObject secondPoint;

    Rigidbody rigidB;

    public Vector3 speed;
    /// <summary>
    /// True while heading back to firstPoint, so each point reverses the motion only once per trip.
    /// </summary>
    bool revient;

    // Start is called before the first frame update
    void Start()
    {
        transform.position = firstPoint.transform.position;
        rigidB = GetComponent<Rigidbody>();
        rigidB.AddForce(speed);
        revient = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == secondPoint && !revient)
        {
            rigidB.AddForce(-speed*2);
            revient = true;
            transform.Rotate(new Vector3(0f, 180f, 0f));
        }
        if (other.gameObject == firstPoint && revient)
        {
            rigidB.AddForce(speed*2);
            revient = false;
            transform.Rotate(new Vector3(0f, 180f, 0f));
        }
    }
}
