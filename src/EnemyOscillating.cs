/*
 * Moves an enemy horizontally at constant speed while adding a sine wave to its height, optionally
 * rotating it to face its travel. Start can begin shooting and an animation, and schedules
 * destruction after 8 seconds. FixedUpdate does nothing while the game is paused.
 */
using UnityEngine;

public class EnemyOscillating : EnemyBase {
  public bool lookForward;
  public float sinAmplitude = 1;
  public float sinFrequency = 1;
  public string defaultAnimation = string.Empty;
  public bool isShooter;
  public Transform bulletLaunchPoint;
  private Animator anim;
  private float verticalOffset;
  private float time;
  private Vector2 lastPosition;

  private Rigidbody2D rigidBody2D;
	
  private void Start () {
    rigidBody2D = GetComponent<Rigidbody2D>();
		lastPosition = transform.position;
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
		Destroy (gameObject, 8);
	}

	protected override void FixedUpdate () {
    if (GameManager.Instance.IsPaused) {
      return;
    }
    base.FixedUpdate();
    
    time += Time.deltaTime;
    // Horizontal speed is scaled by localScale.x and negated when facingRight. The existing
    // vertical velocity is kept.
    rigidBody2D.velocity = new Vector2(transform.localScale.x * speed * (facingRight ? -1 : 1), rigidBody2D.velocity.y);
    
    // Set the vertical position
    transform.position -= verticalOffset * Vector3.up;
		verticalOffset = Mathf.Sin (time * sinFrequency * 2 * Mathf.PI) * sinAmplitude;
    transform.position += verticalOffset * Vector3.up;
    
    if (lookForward) {
			// Adds 180 degrees when facing left so the sprite points along its travel.
			float angle = Helper.GetAngle(lastPosition, transform.position) + (facingRight ? 0 : 180);
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
      lastPosition = transform.position;
		}
	}
}
