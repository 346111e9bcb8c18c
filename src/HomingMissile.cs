/*
 * Eases toward lerpLocation until Engage runs after engageDelay, then gets a forward kick. From
 * then on, every physics step it turns toward and pushes at the nearest qualifying enemy, or
 * pushes forward when none qualifies. The missile is destroyed after 3 seconds.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {

    public float speed = 5;
    public float engageDelay = 0.3f;

    public Vector2 lerpLocation = Vector2.zero;
    public float lerpSpeed = 10;

    float rotationAngle;
    bool engaged;
    Vector2 forceVector = Vector2.zero;
    Rigidbody2D rigidBody2D;
    Vector3 camPosition;
    GameObject objPlayer;

	void Start () 
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        camPosition = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        // The trail stays off until Engage.
        GetComponentInChildren<ParticleSystem>().enableEmission = false;
        objPlayer = GameObject.FindGameObjectWithTag("Player");

        Invoke("Engage", engageDelay);
        
        Destroy(gameObject, 3);
	}

    void Engage()
    {
        // Velocity is cleared so the kick starts from rest; with speed 5 the kick is a force of 50
        // along the rotated up vector.
        rigidBody2D.velocity = Vector3.zero;
        GetComponentInChildren<ParticleSystem>().enableEmission = true;
        forceVector = Quaternion.Euler(0, 0, -90) * transform.up;
        rigidBody2D.AddForce(forceVector * speed * 10);
        engaged = true;
    }

	void FixedUpdate () 
    {
        // A zero lerpLocation skips the glide, so homing starts at once, even before Engage.
        if (!engaged && lerpLocation != Vector2.zero)
        {
            transform.position = Vector2.Lerp(transform.position, lerpLocation, Time.deltaTime * lerpSpeed);
            return;
        }

        // The target is chosen again each step, with the same ahead-of-player preference as
        // BendyLazer. Enemies without a renderer need only be no more than 5 behind the missile
        // and within 5.25 vertically.
        float distanceToNearestEnemy = Mathf.Infinity;
        GameObject nearestEnemy = null;

        GameObject[] _enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in _enemies)
        {
            if (enemy.GetComponent<Renderer>() != null)
            {
                if (!enemy.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
                    continue;
            }
            else
            {
                if (enemy.transform.position.x < transform.position.x-5)
                    continue;
                if (enemy.transform.position.y > 5.25f)
                    continue;
                if (enemy.transform.position.y < -5.25f)
                    continue;
            }
            float distanceToEnemy = (transform.position - enemy.transform.position).sqrMagnitude;

            if (nearestEnemy != null)
            {
                if (nearestEnemy.transform.position.x < objPlayer.transform.position.x - 0.5f)
                {
                    if (enemy.transform.position.x > objPlayer.transform.position.x + 0.5f)
                        distanceToNearestEnemy = Mathf.Infinity;       // Don't want to jump ahead of the player
                }
            }

            if (distanceToEnemy < distanceToNearestEnemy)
            {
                distanceToNearestEnemy = distanceToEnemy;
                nearestEnemy = enemy;
            }
        }

        if (nearestEnemy != null)
        {
            rotationAngle = Helper.GetAngle(transform.position, nearestEnemy.transform.position);
            forceVector = Helper.GetForceVectorFromRotation(rotationAngle);

            Quaternion qTarget = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
            // Turns part of the way each step: at a 0.02 fixed step, 20 percent toward the target
            // angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, qTarget, Time.deltaTime * 10);

            rigidBody2D.AddForce(forceVector);
        }
        else
        {
            forceVector = Quaternion.Euler(0, 0, -90) * transform.up;
            // With no target it pushes forward at speed, not at speed times 10.
            rigidBody2D.AddForce(forceVector * speed);
        }
	}
}
