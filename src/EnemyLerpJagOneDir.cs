using UnityEngine;
using Shooter;

public class EnemyLerpJagOneDir : EnemyLerpBase
{
	private enum TargetMode
	{
		Anywhere = 0, 
		OnPath = 1
	}

    public float radius = 2f;
    public float radiusXMultiplier = 1.0f;
    public float radiusYMultiplier = 1.5f;
    public float boundDistanceX = 2f;
    public float boundDistanceY = 5f;
    public bool lookAt;

    public float initialShootDelay = 0.01f;
    public float shootInterval = 1.5f;
    public int shootSequences = 1;
    public string leavingAnimation = string.Empty;
    public bool revertToIdleAfterShooting = true;

    private float time = 1f;
    private int shootSequencesProcessed = 0;
    private float rotationAngle = 0f;
    private TargetMode targetMode = TargetMode.OnPath; // Start on the path
    private float modeChangeDuration = 0.5f;            // Duration of each targeting mode, alternate targeting mode at this interval
    public float angle;
    public float leaveDelay;
    public float leaveSpeed;
    public int noOfBulletPoints = 1;
    public float additionalYForce;
    public float additionalXForce;
    public bool leaveAfterShooting;
    public bool processShootFromAnimation;

    //Position of the centre of our circular path
    float xCentrePos;
    float yCentrePos;

    //New x and y positions used for lerping
    float xNew;
    float yNew;

    //The target position to lerp to
    Vector3 targetPosition;

    //References
    protected Animator anim;
    protected GameObject objPlayer;
    protected int shootCount;

    private ShootBullets shootBullets;
    private ShootBullets.FireSequenceComplete fireSequenceComplete;
    private ShootBullets2 shootBullets2;

    private Rigidbody2D rigidBody2D;
    #region MESSAGES

    protected virtual void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();

        if (initialLerpSpeed == 0f)
        {
            initialLerpSpeed = speed;
        }

        // Work out initial engage position for lerping
       engageLocation = new Vector3(transform.position.x + initialLerpX, 
                transform.position.y + initialLerpY, 0f);

        if (leaveSpeed == 0f)
        {
            leaveSpeed = speed;
        }

        //Set the circular path to be the starting coords of the sprite, not 0,0
        xCentrePos = engageLocation.x;
        yCentrePos = engageLocation.y;

        //Find the animator
        if (GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        // Cache player transform
        if (lookAt)
        {
            objPlayer = GameObject.FindGameObjectWithTag("Player");
        }

        if ( radius == 0f)
        {
            leaveAfterShooting = true;
        }

        shootBullets = GetComponent<ShootBullets>();
        shootBullets.FireComplete = new ShootBullets.FireSequenceComplete(ProcessFireComplete);

        if (noOfBulletPoints >= 2)
        {
            shootBullets2 = GetComponent<ShootBullets2>();
        }
    }

    protected override void FixedUpdate()
    {
        if (GameManager.Instance.IsPaused)
        {
            return;
        }

        if (lookAt)
        {
            rotationAngle = Helper.GetAngle(transform.position, objPlayer.transform.position);
            Quaternion q = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 10f);
        }

        // In the engaged phase, lerp between the points using a spine shaped path
        if (enemyMode == EnemyMode.Engaged && radius > 0f)
        {
            //Increment time by frame
            time += Time.deltaTime;

            //Calc the X movement with the formula for a circle using Sin for the y and Cos for the x
            xNew = xCentrePos + Mathf.Sin(time * speed) * radius * radiusXMultiplier;

            //Calc the Y movement
            yNew = yCentrePos + Mathf.Cos(time * speed) * radius * radiusYMultiplier;

            //Move this sprite towards the current target position
            transform.position = Vector3.MoveTowards(transform.position,
                                        targetPosition,
                                        speed * Time.deltaTime);
        }
        else if (enemyMode == EnemyMode.InStartPosition)
        {
            transform.position = Vector2.Lerp(transform.position,
                  engageLocation, initialLerpSpeed * Time.deltaTime);


            if (Vector2.Distance(transform.position,
                  engageLocation) < .1f)
            {
                Engage();
            }
        }
        else if (enemyMode == EnemyMode.Leaving)
        {
            // Some enemies use a certain path from the start, and also like to fly up into the air just before exiting to create
            // a different effect. Check for additionalYForce or additionalXForce, and add force accordingly.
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
    // This starts the enemy wobbling (if enabled) and also starts it Shooting...
    private void Engage()
    {
        // Stop moving
        rigidBody2D.velocity = Vector3.zero;

        enemyMode = EnemyMode.Engaged;

        // Send a message if this mob is the mob we need to go yellow and wait for death signal to progess further..
        if (waitForDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
        }

        //Start the wobbling off on a 0.5 second timer
        if (radius > 0f)
        {
            InvokeRepeating("SetTargetPosition", 0f, modeChangeDuration);
        }

        // Start shooting...
        Invoke("Shoot", initialShootDelay);
    }

    private void Leave()
    {
        enemyMode = EnemyMode.Leaving;

        // Stop shooting...
        CancelInvoke("Shoot");

        // Stop wobbling (if wobbling)
        CancelInvoke("SetTargetPosition");

        //Play animation
        if (anim != null)
        {
            if (leavingAnimation != string.Empty)
            {
                anim.SetTrigger(leavingAnimation);
            }
            else
            {
                anim.SetTrigger("Idle");
            }
           
        }

        Vector2 force = Helper.GetForceVectorFromRotation(angle);

        // Add force to travel in a specific direction
        rigidBody2D.AddForce(force * leaveSpeed);

        // Destroy after XX seconds
        Destroy(this.gameObject, 6f);

        // Send a message if we need to release color mode
        if (releaseDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
        }
    }
    #endregion

    #region GENERAL
    //This is called on a repeating timer (every 0.5 seconds by default).
    //We alternate between two targeting modes - on path or free. On path will return an
    //x and y location on the radius of the cirle
    private void SetTargetPosition()
    {
        if (targetMode == TargetMode.Anywhere)
        {
            targetMode = TargetMode.OnPath;
            SetTargetPosition(xNew, yNew);
        }
        else
        {
            targetMode = TargetMode.Anywhere;

            //Get a random x and y with a small offset based on
            //this sprites current position (whereever the flight path
            //has gotten him)
            float newXMove = Random.Range(transform.position.x + -0.5f, transform.position.x + 0.5f);
            float newYMove = Random.Range(transform.position.y + -1f, transform.position.y + 1f);
            SetTargetPosition(newXMove, newYMove);
        }
    }

    private void SetTargetPosition(float x, float y)
    {
        // Bound the positions according to boundDistance
        x = Mathf.Clamp(x, xCentrePos - boundDistanceX, xCentrePos + boundDistanceX);
        y = Mathf.Clamp(y, yCentrePos - boundDistanceY, yCentrePos + boundDistanceY);

        targetPosition = new Vector2(x, y);
    }

    protected virtual void Shoot()
    {
        if (GameManager.Instance.IsPaused)
        {
            return;
        }

        if (anim != null)
        {
            anim.SetTrigger("Shoot");
        }

        shootSequencesProcessed++;

        if (!processShootFromAnimation)
        {
            shootBullets.Shoot(facingRight);

            if (noOfBulletPoints >= 2)
            {
                shootBullets2.Shoot(facingRight);
            }
        }
    }

    private void ShootFromAnimation()
    {
        shootBullets.Shoot(facingRight);
    }

    public void ProcessFireComplete()
    {
        if (revertToIdleAfterShooting)
        {
            if (anim != null)
            {
                anim.SetTrigger("Idle");
            }
        }

        if (leaveAfterShooting)
        {
            if (shootSequencesProcessed >= shootSequences)
            {
                Invoke("Leave", leaveDelay);
            }
            else
            {
                Invoke("Shoot", shootInterval);
            }
        }
        else
        {
            Invoke("Shoot", shootInterval);
        }
    }
    #endregion
}
