/*
 * Moves an enemy along two lerped legs, first from spawn to an engage point and then to a second
 * point offset from it. After that it stops, and after leaveDelay it is pushed off along angle and
 * destroyed six seconds later. The mode goes from InStartPosition to ZMotion to Leaving, and each
 * change happens only once because the branch that triggers it stops running. Both legs use
 * initialLerpSpeed, and while travelling the enemy can face the player or its direction of motion.
 */
using UnityEngine;
using Shooter;

public class EnemyLerpZOneDir : EnemyLerpBase
{
    public bool lookAt;
    public bool lookForward;
	private float rotationAngle = 0f;

    public float secondLerpX;
    public float secondLerpY;
    /// <summary>
    /// Offset from the engage point, not from spawn. Example: spawn (0,0), initialLerp (3,0),
    /// secondLerp (-3,-2) gives engage (3,0) and second (0,-2).
    /// </summary>
    private Vector3 secondLocation;

    public float angle; 
    public float leaveDelay = 0.001f; 
    public float leaveSpeed;

    public string leaveAnimation = string.Empty;

    public float additionalYForce;
    public float additionalXForce;

    private Vector2 lastPosition;

    protected Animator anim;
    protected GameObject objPlayer;
    protected int shootCount;
    private Rigidbody2D rigidBody2D;

    #region MESSAGES

    protected virtual void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        // Seeded so the first lookForward heading is not taken from the world origin.
        lastPosition = transform.position;

        if (initialLerpSpeed == 0f)
        {
            initialLerpSpeed = speed;
        }

        engageLocation = new Vector3(transform.position.x + initialLerpX, 
                    transform.position.y + initialLerpY, 0f);

        secondLocation = new Vector3(engageLocation.x + secondLerpX, engageLocation.y + secondLerpY, 0f);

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
			rotationAngle = Helper.GetAngle (transform.position, objPlayer.transform.position); 
			Quaternion q = Quaternion.AngleAxis (rotationAngle, Vector3.forward);
			transform.rotation = Quaternion.Slerp (transform.rotation, q, Time.deltaTime * 10f);
		}
        else if (lookForward)
        {
            // The heading is the direction from the previous step's position to the current one.
            Quaternion q = Quaternion.AngleAxis(Helper.GetAngle(lastPosition, transform.position), Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, 0.3f);
            lastPosition = transform.position;
        }

        // In the starting...
        if (enemyMode == EnemyMode.InStartPosition)
        {
            transform.position = Vector2.Lerp(transform.position,
                  engageLocation, initialLerpSpeed * Time.deltaTime);


            // A 0.5 threshold ends the slowing lerp before it crawls the last stretch.
            if (Vector2.Distance(transform.position,
                  engageLocation) < .5f)
            {
                MoveToSecondPosition();
            }
        }
        else if (enemyMode == EnemyMode.ZMotion)
        {
            transform.position = Vector2.Lerp(transform.position,
                  secondLocation, initialLerpSpeed * Time.deltaTime);


            if (Vector2.Distance(transform.position,
                  secondLocation) < .5f)
            {
                // Leave switches the mode to Leaving, so this runs once.
                Leave();
            }
        }
        else if (enemyMode == EnemyMode.Leaving)
        {
            if (additionalXForce != 0f || additionalYForce != 0f)
            {
                rigidBody2D.AddForce(new Vector2(additionalXForce, additionalYForce)); 
            }
        }


        if (HP <= 0 && !dead)
        {
            Die();
        }

    }
    #endregion

    #region ENGAGE/LEAVE

    private void MoveToSecondPosition()
    {
        // Stop moving..
        rigidBody2D.velocity = Vector3.zero;
        // ZMotion makes FixedUpdate lerp toward secondLocation on the next step.
        enemyMode = EnemyMode.ZMotion;
    }

    private void Leave()
    {
        // Stop moving..
        rigidBody2D.velocity = Vector3.zero;

        enemyMode = EnemyMode.Leaving;

        // With angle zero the enemy stays at the second point in Leaving mode; no destroy or
        // release message is scheduled.
        if (angle != 0f)
        {
            Invoke("ProcessLeave", leaveDelay);
        }
    }

    private void ProcessLeave()
    {
        enemyMode = EnemyMode.Leaving;

        Vector2 force = Helper.GetForceVectorFromRotation(angle);

        // Add force to travel in a specific direction
        rigidBody2D.AddForce(force * leaveSpeed);

        // Play animation...
        if (anim != null && leaveAnimation != string.Empty)
        {
            anim.SetTrigger(leaveAnimation);
        }

        // Destroy after XXX if not already...
        Destroy(this.gameObject, 6f);

        // Send a message if we need to release color mode..
        if (releaseDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
        }
    }
    #endregion
}
