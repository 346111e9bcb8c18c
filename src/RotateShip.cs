/*
 * Spins the object about its own up axis at speed degrees per second.
 */
using UnityEngine;

public class RotateShip : MonoBehaviour
{
    public float speed = 10f;

    private void FixedUpdate()
    {
        transform.RotateAround( transform.position, transform.up, Time.deltaTime * speed );
    }
}
