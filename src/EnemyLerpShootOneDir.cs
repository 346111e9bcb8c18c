/*
 * Brings an enemy from spawn to an engage point, stops it, and fires shot sequences through
 * ShootBullets. After shootSequences of them it is pushed off along angle and destroyed six
 * seconds later. The firing cycle runs on callbacks: Shoot starts a sequence, and ShootBullets
 * calls ProcessFireComplete when the sequence ends. ProcessFireComplete then schedules the next
 * Shoot or Leave. Start must register that callback before Engage triggers the first Shoot.
 */
using UnityEngine;
using Shooter;

public class EnemyLerpShootOneDir : EnemyLerpBase
{
    public bool lookAt;
    public float leaveDelay = 0.001f;
    public float leaveSpeed;
    public float initialShootDelay = 0.01f;
    public float shootInterval = 1.5f;
    public int shootSequences = 1;

    /// <summary>
    /// When false, Start leaves anim null, so no animator triggers are ever set by this class.
    /// </summary>
    public bool processAnimation = true; // Had to do this bc of issue with Vertical animation, local scale always reverts to default when change of facing occurs...wack
    public bool leaveAfterShooting = true;
    public string leavingAnimation = string.Empty;
    public float angle;

    public float additionalYForce;
    public float additionalXForce;

    /// <summary>
    /// Counted when a sequence starts, not when it completes.
    /// </summary>
    private int shootSequencesProcessed = 0;
    private float rotationAngle = 0f;
    private Rigidbody2D rigidBody2D;

    protected Animator anim;
    protected GameObject objPlayer;
    protected int shootCount;

    private ShootBullets shootBullets;
    private ShootBullets.FireSequenceComplete fireSequenceComplete;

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

        //Find the animator
        if (processAnimation && GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        // Cache player transform
        if (lookAt)
        {
            objPlayer = GameObject.FindGameObjectWithTag("Player");
        }

        shootBullets = GetComponent<ShootBullets>();
        // ProcessFireComplete is the only place that schedules later shots or the Leave, so this
        // wiring drives the whole shoot-then-leave cycle.
        shootBullets.FireComplete = new ShootBullets.FireSequenceComplete(ProcessFireComplete);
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

        if (enemyMode == EnemyMode.InStartPosition)
        {
            // Fractional lerp approaches the engage point without ever quite reaching it, hence
            // the 0.1 distance check.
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
            // Add extra force if necc
            if (additionalXForce != 0f || additionalYForce != 0f)
            {
                rigidBody2D.AddForce(new Vector2(additionalXForce, additionalYForce)); 
            }
        }

        // Die is triggered from the physics loop, so it fires on the first step after HP drops to
        // zero or below.
        if (HP <= 0 && !dead)
        {
            Die();
        }
    }
    #endregion

    #region ENGAGE/LEAVE
    // This stops the enemy and starts it Shooting...
    private void Engage()
    {
        // Clears any leftover velocity so the enemy holds still while shooting.
        rigidBody2D.velocity = Vector3.zero;

        // Neither movement branch of FixedUpdate handles Shooting, so position changes only
        // through the physics body.
        enemyMode = EnemyMode.Shooting;

        // Send a message if this mob is the mob we need to go yellow and wait for death signal to progess further..
        if (waitForDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
        }

        // Start shooting...
        Invoke("Shoot", initialShootDelay);
    }

    private void Leave()
    {
        enemyMode = EnemyMode.Leaving;

        // The direction comes from the angle field, so an angle of zero still gets a push in that
        // direction.
        Vector2 force = Helper.GetForceVectorFromRotation(angle);

        // Add force to travel in a specific direction
        rigidBody2D.AddForce(force * leaveSpeed);

        // A trigger is set only when a leaving animation name is configured.
        if (anim != null && leavingAnimation != string.Empty)
        {
            anim.SetTrigger(leavingAnimation);
        }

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
    protected virtual void Shoot()
    {
        if (GameManager.Instance.IsPaused)
        {
            return;
        }

        // Incremented before firing so ProcessFireComplete sees this sequence as counted.
        shootSequencesProcessed++;
        shootBullets.Shoot(facingRight);

        if (anim != null)
        {
            anim.SetTrigger("Shoot");
        }
    }

    public void ProcessFireComplete()
    {
        if (anim != null)
        {
            anim.SetTrigger("Idle");
        }

        if (leaveAfterShooting)
        {
            // Example: with shootSequences 3, the first two completions reschedule Shoot after
            // shootInterval, and the third completion (count 3) schedules Leave after leaveDelay.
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
            // Without leaveAfterShooting the shots repeat with no limit set in this class.
            Invoke("Shoot", shootInterval);
        }
    }
    #endregion
}
