/*
 * Builds a snake from a parent head and child body parts. The head moves through enemyMode:
 * Engaging glides it to engageLocation, and EngageShooting switches to Shooting and starts a timed
 * Shoot loop. ShootBullets continues that loop through ProcessFireComplete. With
 * leaveAfterShooting, after shootSequences sequences the head switches to Leaving, moves along
 * angle and is destroyed 8 seconds later. Children start a vertical sine wobble delayed by ballID
 * × timeBetweenParts. Every part passes hits to the head's HP, which ignores them while still
 * Engaging.
 */
using UnityEngine;

public class EnemySnake : EnemyBase {
  public float initialShootDelay = 1f;
	public float shootInterval = 2f;
  public int shootSequences = 1;
  public bool leaveAfterShooting = true;
  public float angle;
  public float initialLerpX;
  public float initialLerpY;
  public float initialLerpSpeed;
  public Shooter.EnemyMode enemyMode;
  public float timeBetweenParts = 0.25f;
  public float sinAmplitude = 1;
  public float sinFrequency = 1;
	private Vector3 engageLocation;
  private int shootSequencesProcessed;
  private Vector3 moveForce;
  public bool isParent;
  public int ballID;
  private float verticalOffset;
  private float time;
  private bool engaged;
  private EnemySnake parent;
  private ShootBullets shootBullets;
  private Rigidbody2D rigidBody2D;
  
  private void Start () {
    rigidBody2D = GetComponent<Rigidbody2D>();
		if (!isParent) {
			// Set your offset time here based on your ball ID
			Invoke ("EngageBall", 0.001f + ballID * timeBetweenParts);
			parent = transform.parent.GetComponent<EnemySnake>();
		} else {
			// The head points at itself so its own collisions reduce its own HP through the same
			// code path as the children.
			parent = this;
			// An angle of 0 leaves moveForce at zero, so a leaving head stays where it is.
			if (angle != 0) {
				moveForce = Helper.GetNormalizedForceVectorFromRotation(angle);
			}
			if (initialLerpSpeed == 0) {
				initialLerpSpeed = speed;
			}
			engageLocation = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);

      shootBullets = GetComponent<ShootBullets>();
      shootBullets.FireComplete = new ShootBullets.FireSequenceComplete(ProcessFireComplete);
		}
	}

  protected override void FixedUpdate () {
    if (GameManager.Instance.IsPaused) {
      return;
    }
    
    // If this is the parent piece, then just lerp the transform towards
    if (isParent) {
			if (HP <= 0 && !dead) {
				Die ();
			}
			
      // Lerp the snake till it hits the engage location. Then start shooting.
			if (enemyMode == Shooter.EnemyMode.Engaging) {
				// Each step covers a fixed share of the remaining distance, for example 10% with
				// speed 5 and a 0.02 s step.
				transform.position = Vector2.Lerp(transform.position, engageLocation, initialLerpSpeed * Time.deltaTime);
				
        if (Vector2.Distance(transform.position, engageLocation) < 0.2f) {
          // The mode change inside EngageShooting means this runs only once.
          EngageShooting();
				}
			} else if (enemyMode == Shooter.EnemyMode.Leaving) {
				// Translate defaults to local space, so the head's rotation affects the direction
				// of travel.
				transform.Translate(moveForce * Time.deltaTime * speed);
			}
			return;
		}
		
    // Let the snake spread out before making the subsequent body pieces oscillate.
		if (!engaged) {
			return;
		}
		
    time += Time.deltaTime;

    // Removing the old offset before adding the new one keeps the wobble centred on the part's
    // base height.
    transform.position -= verticalOffset * Vector3.up;
    verticalOffset = Mathf.Sin (time * sinFrequency * 2 * Mathf.PI) * sinAmplitude;
  	transform.position += verticalOffset * Vector3.up;
	}

  void EngageShooting() {
    rigidBody2D.velocity = Vector3.zero;
    enemyMode = Shooter.EnemyMode.Shooting;
    
    if (waitForDeathMessage != string.Empty) {
      NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
    }
    
    Invoke("Shoot", initialShootDelay);
  }

  void EngageBall() {
		engaged = true;
	}

  // Shoot the bullet and let the gun manager to handle the post processing
  protected virtual void Shoot() {
    // While paused, the sequence is neither fired nor counted.
    if (GameManager.Instance.IsPaused) {
      return;
    }
    
    shootBullets.Shoot(facingRight);
    shootSequencesProcessed++;
  }

  // This is called by the Gun Manager after it is done firing a sequene
  public void ProcessFireComplete() {
    // With shootSequences 3, Shoot runs at initialShootDelay and then twice more, each
    // shootInterval after the previous sequence completes. The third completion switches to
    // Leaving.
    if (leaveAfterShooting && shootSequencesProcessed >= shootSequences) {
      enemyMode = Shooter.EnemyMode.Leaving;
      
      if (releaseDeathMessage != string.Empty) {
				NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
			}
      // Destroys the head 8 seconds after it starts leaving.
      Destroy(gameObject, 8);
    } else {
      Invoke("Shoot", shootInterval);
    }
  }

  protected override void OnTriggerEnter2D(Collider2D col) {
		switch (col.tag) {
			case "Bullet":
				// Hits during Engaging still destroy the projectile and call ApplyDamage but leave
				// HP unchanged.
				if (parent.enemyMode != Shooter.EnemyMode.Engaging) {
			    parent.HP -= Gun.bulletPower;
				}
			  Object.Destroy(col.transform.gameObject);
			  ApplyDamage();
			  break;
			case "Missile":
				if (parent.enemyMode != Shooter.EnemyMode.Engaging) {
			    parent.HP -= Gun.missilePower;
				}
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
			  Object.Destroy(col.transform.gameObject);
			  ApplyDamage();
			  break;
		}
	}
}
