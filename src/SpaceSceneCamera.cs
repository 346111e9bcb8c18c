/*
 * Spins the camera each physics step by rotateSpeed degrees around an axis near its up vector.
 * Every switchTime seconds, the axis's z offset ramps up by 0.0005 per step to 0.4, which takes
 * 800 steps (16 s at a 0.02 s step). It then drops back to 0 and the wait restarts.
 */
using UnityEngine;

public class SpaceSceneCamera : MonoBehaviour
{
    private Vector3 axis;

    public float rotateSpeed = 0.15f;
    public float switchTime = 10f;
    
    private float zRotation;
    private float lastSwitchTime = -10f;

    private bool updateZRotation;
    
    private bool facingRight = true;

	void Start() {
        lastSwitchTime = Time.time;
    }

    void FixedUpdate () {
        if (updateZRotation) {
            zRotation += 0.0005f;
            if (zRotation > 0.4f) {
                updateZRotation = false;
                zRotation = 0f;
                lastSwitchTime = Time.time;
            } 
        }
        else {
            zRotation = 0f;
            if (Time.time > lastSwitchTime + switchTime) {
                updateZRotation = true;
            }
        }
        
     	axis = new Vector3 (transform.up.x, transform.up.y, transform.up.z + zRotation);
        transform.RotateAround (transform.position,
                               axis,
                               (facingRight ? rotateSpeed : - rotateSpeed));
    }
}
