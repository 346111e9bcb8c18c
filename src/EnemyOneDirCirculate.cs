/*
 * Moves an enemy in three phases chosen by moveMode: one push along angle, then, after
 * timeTillCirculate seconds, a scripted circle or ellipse that starts at the spot where it stood,
 * then a push along secondAngle with an optional constant extra force. Start schedules the switch
 * to circling, optionally starts shooting and an animation, and destroys the object after 12
 * seconds. FixedUpdate handles facing, runs the current phase and calls Die once HP drops to zero.
 * movedOneDir is shared by both push phases so each applies its impulse once. SwitchToCirculate
 * resets it, which lets Leaving push again.
 */
using UnityEngine;

/// <summary>
/// Enemy one dir.
/// </summary>
public class EnemyOneDirCirculate : EnemyBase {
  private MoveMode moveMode;
  public float angle = 135f;
  public float secondAngle = 180f;
  public float radius = 2f;
  public float radiusXMultiplier = 1f;
  public float radiusYmultiplier = 1f;
  public float timeTillCirculate = 2f;
  public bool rightToLeft = true;
  public bool circleDownwards = true;
  public bool lookAt;
  public bool lookForward;
  public string defaultAnimation = string.Empty;
  public float additionalYForce;
  public float additionalXForce;
  public bool isShooter;
  public Transform bulletLaunchPoint;

  protected GameObject objPlayer;
  private Vector2 moveForce;
  private Vector2 lastPosition;
  private bool movedOneDir;
  private float time;
  private float circulateStartTime;
  private float xCentrePos, yCentrePos;
  private float xNew, yNew;
  private Animator anim;
  private Rigidbody2D rigidBody2D;

	protected virtual void Start () {
    rigidBody2D = GetComponent<Rigidbody2D>();
    lastPosition = transform.position;
    if (lookAt) {
			objPlayer = GameObject.FindGameObjectWithTag("Player");
		}
    // Rotates Vector3.right by angle degrees about z and scales it to length 45. With the default
    // 135 this gives about (-31.8, 31.8), up and to the left. It is multiplied by speed when
    // applied.
    moveForce = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right * 45;
		// Invoke calls the method by name, so renaming SwitchToCirculate silently breaks the phase
		// change.
		Invoke ("SwitchToCirculate", timeTillCirculate);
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
    // Destroy myself after 12s, just to free up memory
    Destroy(gameObject, 12);
	}

	/// <summary>
	/// The Physics manager ticks at 50 Hz, so all the physics calculations happen here.
	/// </summary>
	protected override void FixedUpdate () {
    if (GameManager.Instance.IsPaused) {
      return;
    }
    
		if (lookAt) {
			// objPlayer is only looked up in Start when lookAt is set, so a Player-tagged object
			// must exist then or this line dereferences null. A Slerp factor of 1 returns the
			// target rotation, so the turn is instant.
			Quaternion newRotation = Quaternion.AngleAxis (Helper.GetAngle(transform.position, objPlayer.transform.position), Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 1);
		} else if (lookForward) {
      // Faces along the displacement since the previous physics step. lastPosition is seeded in
      // Start, so the first step does not measure from the origin.
      Quaternion newRotation = Quaternion.AngleAxis (Helper.GetAngle(lastPosition, transform.position), Vector3.forward);
      transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 1);
      lastPosition = transform.position;
    }
		
		switch (moveMode) {
      case MoveMode.OneDir:
        // Clears velocity and then applies the force a single time; movedOneDir keeps later steps
        // from pushing again.
        if (!movedOneDir) {
          rigidBody2D.velocity = Vector2.zero;
          rigidBody2D.AddForce(moveForce * speed);
          movedOneDir = true;
        }
        break;
      case MoveMode.Circulate:
        time += Time.deltaTime;
        // Parametric ellipse with an angular rate of speed/1.5 radians per second. At time 0, sin
        // is 0 and cos is 1, and the offset on the next lines cancels the cosine term, so the path
        // starts exactly at the switch position. With radius 2, both multipliers 1 and
        // circleDownwards, y runs from the centre down to centre - 4 and back. rightToLeft makes x
        // move left first.
        xNew = xCentrePos + Mathf.Sin(time * speed/1.5f) * radius * radiusXMultiplier * (rightToLeft ? -1 : 1);
        yNew = yCentrePos + Mathf.Cos(time * speed/1.5f) * radius * radiusYmultiplier * (circleDownwards ? 1 : -1);
        yNew += circleDownwards ? -radius * radiusYmultiplier : radius * radiusYmultiplier;
        transform.position = new Vector2(xNew, yNew);
        
        // Get them moving before checking. This takes care of some enemies, which may have an adjacent sine wave on the Y axis.
        if (Time.time > circulateStartTime + 1f && Mathf.Abs(yCentrePos - yNew) < 0.02) {
          moveMode = MoveMode.Leaving;
        }
        break;
      case MoveMode.Leaving:
        // movedOneDir was reset by SwitchToCirculate, so this applies the secondAngle push once on
        // entering Leaving.
        if (!movedOneDir) {
          rigidBody2D.velocity = Vector2.zero;
          rigidBody2D.AddForce(moveForce * speed);
          movedOneDir = true;
        }
        // Added every physics step while leaving, so the enemy keeps accelerating.
        if (additionalXForce != 0 || additionalYForce != 0) {
          rigidBody2D.AddForce(new Vector2(additionalXForce, additionalYForce));
        }
        break;
    }
		
    // Destroy this enemy when the HP is zero
		if (HP <= 0 && !dead) {
			Die ();
		}
	}

  void SwitchToCirculate() {
    moveMode = MoveMode.Circulate;
    movedOneDir = false;
    // With the default secondAngle of 180 this becomes (-45, 0), straight left.
    moveForce = Quaternion.AngleAxis(secondAngle, Vector3.forward) * Vector3.right * 45;
    // circulateStartTime feeds the 1 second delay, and the centre values are the reference point
    // for the circle.
    circulateStartTime = Time.time;
    xCentrePos = transform.position.x;
    yCentrePos = transform.position.y;
  }

  private enum MoveMode {
    OneDir,
    Circulate,
    Leaving
  }
}
