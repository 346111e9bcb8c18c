/*
 * Moves an enemy from its spawn point to an engage point offset by initialLerpX and initialLerpY,
 * then pushes it off along a fixed angle and destroys it six seconds later. During each physics
 * step it can turn toward the player or toward its direction of travel, flipping
 * rotation-sensitive sprites when the horizontal movement reverses. Engage switches the mode to
 * Leaving straight away, and Leave is scheduled only for a nonzero angle. With an angle of zero,
 * the only push in the Leaving phase comes from any additional force.
 */
using UnityEngine;
using Shooter;

public class EnemyLerpOneDir : EnemyLerpBase
{
	public bool lookAt;
    public bool lookForward;
    private float rotationAngle = 0f;
    public bool rotationSensitive;
    public float angle;
    public float leaveDelay = 0.001f;
    public float leaveSpeed;
    public float additionalYForce;
    public float additionalXForce;
    /// <summary>
    /// Position from the previous lookForward step; the heading is measured from here to the
    /// current position.
    /// </summary>
    private Vector2 lastPosition;

    // We may need to prevent the enemy flipping (for rotation-sensitive enemies when flying across screen, for example)
    public bool processAnimation = true;

    protected Animator anim;
    protected GameObject objPlayer;
    protected int shootCount;
    private Rigidbody2D rigidBody2D;

    public float lookForwardRotateSpeed = 0.1f;

    #region MESSAGES

    protected virtual void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        // Seeded so the first heading is not measured from the world origin.
        lastPosition = transform.position;

        if (initialLerpSpeed == 0f)
        {
            initialLerpSpeed = speed;
        }

        engageLocation = new Vector3(transform.position.x + initialLerpX, 
            transform.position.y + initialLerpY, 0f);

        if (!rotationSensitive)
        {
            // This local angle hides the leave-direction field; here it only turns non-sensitive
            // sprites once to face the engage point.
            float angle = Helper.GetAngle(transform.position, engageLocation);
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        if (leaveSpeed == 0f)
        {
            leaveSpeed = speed;
        }

        if (GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        // Cache player transform
        if (lookAt)
        {
            objPlayer = GameObject.FindGameObjectWithTag("Player");
        }

        // If we need to wait for death from previous mob, send the message and wait..
        if (waitForDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
        }
    }

    protected override void FixedUpdate()
    {
        if (GameManager.Instance.IsPaused)
        {
            return;
        }

		base.FixedUpdate ();

        if (lookAt)
        {
            rotationAngle = Helper.GetAngle(transform.position, objPlayer.transform.position);
            Quaternion q = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 10f);
        }
        else if (lookForward)
        {
            // Workaround to get the sprite facing the right way
            if (rotationSensitive)
            {
                // Compares x with the previous step so the sprite faces the way it is moving
                // horizontally.
                if (facingRight)
                {
                    if (lastPosition.x > transform.position.x) 
                    {
                        Flip();
                    }
                }

                if (!facingRight)
                {
                    if (lastPosition.x < transform.position.x) 
                    {
                        Flip();
                    }
                }
            }

            float angle = Helper.GetAngle(lastPosition, transform.position);


            if (rotationSensitive && !facingRight)
            {
                // A flipped sprite is mirrored, so a half turn keeps its nose pointing along the
                // path.
                angle += 180f; // Converse angle
            }

            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            // The fixed 0.1 factor is not scaled by deltaTime, so the turn rate per second follows
            // the physics timestep.
            transform.rotation = Quaternion.Slerp(transform.rotation, q, lookForwardRotateSpeed);
            lastPosition = transform.position;
        }

        if (enemyMode == EnemyMode.InStartPosition)
        {
            // Each step closes a fixed fraction of the remaining gap, so the approach slows near
            // the end and needs a distance threshold. Example: with initialLerpSpeed 5 and a 0.02
            // step, 10% closes per step, and from 5 units away the enemy is within 0.5 after 22
            // steps.
            transform.position = Vector2.Lerp(transform.position,
                  engageLocation, initialLerpSpeed * Time.deltaTime);

            if (Vector2.Distance(transform.position,
                  engageLocation) < 0.5f)
            {
                Engage();
            }
        }
        else if (enemyMode == EnemyMode.Leaving)
        {
            if (additionalXForce != 0f || additionalYForce != 0f)
            {
                rigidBody2D.AddForce(new Vector2(additionalXForce, additionalYForce)); 
            }
        }
    }

    #endregion

    #region ENGAGE/LEAVE

    private void Engage()
    {
        // Leaving the InStartPosition mode here means Engage runs only once.
        enemyMode = EnemyMode.Leaving;

        // With angle zero no Leave is scheduled: no push, no timed destroy and no release message.
        if (angle != 0f)
        {
            Invoke("Leave", leaveDelay);
        }
    }

    private void Leave()
    {
        enemyMode = EnemyMode.Leaving;

        Vector2 force = Helper.GetForceVectorFromRotation(angle);

        // Add force to travel in a specific direction
        rigidBody2D.AddForce(force * leaveSpeed);

        // Destroy after XXX if not already...
        Destroy(this.gameObject, 6f);

        // Play animation...
        if (anim != null && processAnimation)
        {
            // Skipped when processAnimation is false, even if an Animator exists.
            anim.SetTrigger("Spin");
        }

        // Send a message if we need to release color mode..
        if (releaseDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
        }
    }
    #endregion
}
