/*
 * Reads a die's top face from its orientation and rolls it by applying a random impulse torque.
 * isDone reports when the rigidbody has gone to sleep, and from then on face can be read.
 */
using UnityEngine;

public class DiceRoll : MBehaviour
{
    public Rigidbody body;

    public bool isDone { get { return body.IsSleeping(); } }
    public int face
    {
        get
        {
            // An axis counts only within about 8 degrees of vertical (dot above 0.99). Opposite
            // faces sum to 7, and a tilted die returns 0.
            var dot = Vector3.Dot(transform.forward, Vector3.up);

            if (dot > 0.99f)
            {
                return 1;
            }
            else if (dot < -0.99f)
            {
                return 6;
            }

            dot = Vector3.Dot(transform.right, Vector3.up);

            if (dot > 0.99f)
            {
                return 4;
            }
            else if (dot < -0.99f)
            {
                return 3;
            }

            dot = Vector3.Dot(transform.up, Vector3.up);

            if (dot > 0.99f)
            {
                return 5;
            }
            else if (dot < -0.99f)
            {
                return 2;
            }

            return 0;
        }
    }

    public void roll(Vector3 position)
    {
        transform.position = position;
        gameObject.SetActive(true);
        body.AddTorque(Random.onUnitSphere * 15, ForceMode.Impulse);
    }
}
