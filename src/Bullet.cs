/*
 * Removes itself one second after spawning and, when accumulatingSpeed is positive, pushes along
 * +x with that constant force every physics step, so its speed keeps building.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float accumulatingSpeed;
    private Vector2 accumulatingForce;
    private Rigidbody2D rigidBody2D;

    void Start()
    {
        Destroy(gameObject, 1);
        accumulatingForce = new Vector2(accumulatingSpeed,0);
        rigidBody2D = GetComponent<Rigidbody2D>();
    }

    protected virtual void FixedUpdate()
    {
        if (accumulatingSpeed > 0)
        {
            rigidBody2D.AddForce(accumulatingForce);
        }
    }
}
