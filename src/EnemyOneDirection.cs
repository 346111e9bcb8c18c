/*
 * Launches an enemy in a straight line along angle after movementDelay seconds, optionally turning
 * it to face the player or its direction of travel. Non-rockets receive the constant
 * additionalXForce/additionalYForce only after MoveEnemy sets engaged. Rockets instead receive a
 * force of size additionalXForce along angle every step, both before and after the launch. The
 * object destroys itself movementDelay + 8 seconds after Start.
 */
using UnityEngine;

public class EnemyOneDirection : EnemyBase {
  public float movementDelay = 1f;
  public bool lookAt;
  public bool lookForward;
  public bool rotationSensitive;
  public float angle = 0f;
  private bool engaged;
  private Vector2 accumulatingForce = Vector2.zero;
  public string defaultAnimation = string.Empty;
  public float additionalYForce;
  public float additionalXForce;
  public bool isShooter;
  public Transform bulletLaunchPoint;

  public bool isRocket = false;
  public bool addRandomOffset = false;
  protected GameObject objPlayer;
  private Vector2 moveForce;
  private Vector2 lastPosition;
  private Animator anim;
  private Rigidbody2D rigidBody2D;

	protected virtual void Start () {
    rigidBody2D = GetComponent<Rigidbody2D>();
    if (lookAt) {
			objPlayer = GameObject.FindGameObjectWithTag("Player");
		}
    if (lookForward) {
      lastPosition = transform.position;
    }
    moveForce = Helper.GetForceVectorFromRotation(angle);
    // With additionalXForce at 0, accumulatingForce stays zero and the rocket gets no extra push.
    if (isRocket && additionalXForce != 0) {
      accumulatingForce = Helper.GetNormalizedForceVectorFromRotation(angle) * additionalXForce;
    }
		// The method is invoked by name, so it must stay in step with MoveEnemy.
		Invoke ("MoveEnemy", movementDelay);
    if (isShooter) {
      ShootBullets shootPoint = GetComponent<ShootBullets>();
      shootPoint.bulletLaunchPoint = bulletLaunchPoint;
      shootPoint.Shoot(facingRight);
    }
    if (defaultAnimation != string.Empty) {
      anim = GetComponent<Animator>();
      anim.SetTrigger(defaultAnimation);
    }
    if (takeDamageAfterDistance > 0) {
      okToTakeDamage = false;
      startLocation = transform.position;
    }
    // Destroy myself after 8s, just to free up memory
		Destroy (gameObject, movementDelay + 8);
	}

	/// <summary>
	/// The Physics manager ticks at 50 Hz, so all the physics calculations happen here.
	/// </summary>
	protected override void FixedUpdate () {
		base.FixedUpdate();
		
		if (lookAt) {
			// Needs the Player-tagged object found in Start. A factor of 1 makes the turn instant.
			Quaternion newRotation = Quaternion.AngleAxis (Helper.GetAngle(transform.position, objPlayer.transform.position), Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 1);
		} else if (lookForward) {
      // Setup the eneime so that they can face left.
      if (rotationSensitive) {
        // we are facing right
        if (facingRight) {
          // but have started moving to the left
          if (lastPosition.x > transform.position.x) {
            Flip();
          }
        }
        
        if (!facingRight) {
          if (lastPosition.x < transform.position.x) {
            Flip();
          }
        }
      }
      // This local shadows the angle field, so the launch direction stored in the field is
      // unaffected.
      float angle = Helper.GetAngle(lastPosition, transform.position);
      
      // Special rotation sensitive correction
      if (rotationSensitive && !facingRight) {
        angle += 180;
      }
      Quaternion newRotation = Quaternion.AngleAxis (angle, Vector3.forward);
      transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 1);
      lastPosition = transform.position;
    }
    
    
    // additionalXForce and additionalYForce are both ignored for rockets, which only use
    // accumulatingForce.
    if (!isRocket) {
      if (engaged) {
        if (additionalXForce != 0 || additionalYForce != 0) {
          rigidBody2D.AddForce(new Vector2(additionalXForce, additionalYForce));
        }
      }
    } else {
      // Rockets don't stop accumulating force.
      if (accumulatingForce != Vector2.zero) {
        rigidBody2D.AddForce(accumulatingForce);
      }
    }
  }

  /// <summary>
  /// Public and callable directly. It adds to the current velocity rather than resetting it, unlike
  /// the one-time pushes in EnemyOneDirCirculate.
  /// </summary>
  public void MoveEnemy() {
    engaged = true;
    rigidBody2D.AddForce(moveForce * speed);
  }
}
