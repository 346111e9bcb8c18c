using UnityEngine;
using Shooter;

public class EnemyLerpOscillating : EnemyLerpBase
{
    public float sinAmplitude = 1f;
    public float sinFrequency = 1f;
    public bool invertOscillating;
    public bool lookAt;
    public bool lookForward;
    public float initialShootDelay = 0.001f;
    public float shootInterval = 1f;
    public bool isOscillatingShooter;

    private ShootBullets shootBullets;
    private float verticalOffset = 0f;
    private float time = 0f;
    private Vector2 lastPosition;
    public float leaveSpeed;
    private float rotationAngle = 0f;
    public bool processLeave = true;

    public float additionalXForce;
    public float additionalYForce;

    protected Animator anim;
    protected GameObject objPlayer;
    private Rigidbody2D rigidBody2D;

    #region MESSAGES

    private void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();

        lastPosition = transform.position;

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
        if (GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        // Cache player transform
        if (lookAt)
        {
            objPlayer = GameObject.FindGameObjectWithTag("Player");
        }

        if (isOscillatingShooter)
        {
            shootBullets = GetComponent<ShootBullets>();
            InvokeRepeating("Shoot", initialShootDelay, shootInterval);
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
            float angle = facingRight ? Helper.GetAngle(lastPosition, transform.position) :
                Helper.GetAngle(transform.position, lastPosition);
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, 0.1f);
            lastPosition = transform.position;
        }

        // In the leaving phase, set a smooth churn from side to side using a derivative of a sin
        // function on the vertical input with forward movement related to this sin function
        // also.
        //
        // This works well for a snake-shaped flight path.
        if (enemyMode == EnemyMode.InStartPosition)
        {
            transform.position = Vector2.Lerp(transform.position,
                  engageLocation, initialLerpSpeed * Time.deltaTime);

            if (Vector2.Distance(transform.position,
                  engageLocation) < .3f)
            {
                Engage();
            }
        }
        else if (enemyMode == EnemyMode.Leaving)
        {
            time += Time.deltaTime;

            // Keep the sprite flying in the facing direction while oscillating vertically as well
            rigidBody2D.velocity = new Vector2(transform.localScale.x * speed, rigidBody2D.velocity.y);

            // Move back up by the previous vertical offset (will always produce a snake-like motion)
            if (!invertOscillating)
            {
                transform.position -= verticalOffset * Vector3.up;
            }
            else
            {
                transform.position += verticalOffset * Vector3.up;
            }

            verticalOffset = Mathf.Sin(time * sinFrequency * 2 * Mathf.PI) * sinAmplitude;

            // Move down again...
            if (!invertOscillating)
            {
                transform.position += verticalOffset * Vector3.up;
            }
            else
            {
                transform.position -= verticalOffset * Vector3.up;
            }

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
        // Stop moving..
        rigidBody2D.velocity = Vector3.zero;

        enemyMode = EnemyMode.Leaving;

        if (processLeave)
        {
            Invoke("Leave", 0.001f);
            // Play animation...
            if (anim != null)
            {
                anim.SetTrigger("Spin");
            }
        }
    }

    private void Leave()
    {
        enemyMode = EnemyMode.Leaving;

        // Destroy after XX seconds...
        Destroy(this.gameObject, 6f);

        // Send a message if we need to release color mode..
        if (releaseDeathMessage != string.Empty)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
        }
    }

    private void Shoot()
    {
        shootBullets.Shoot(facingRight);
    }
    #endregion
}
