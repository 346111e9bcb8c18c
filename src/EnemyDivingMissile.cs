/*
 * Drives a missile that flies along a set angle until it passes to the left of the player, then
 * stops and dives straight up or down toward the player's height while turning to face that way.
 */
using UnityEngine;

public class EnemyDivingMissile : EnemyBullet
{
	public float angle;
	public float speed;
	public float accumulatingSpeed;
	private GameObject objPlayer;
	
	private enum Mode
	{
		Starting,
		Engaged
	};
	
	private Mode mode;
	private Vector2 lastPosition;
	private Vector3 moveForce;
	private int additionalYForce;
	private Quaternion diveRotation;

	protected override void Start ()
	{
		rigidBody2D = GetComponent<Rigidbody2D>();
		
		base.Start();
		
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		
		// The initial push of magnitude speed goes along the angle; accumulatingForce then adds a
		// smaller push in the same direction every physics step.
		moveForce = Helper.GetForceVectorFromRotation(angle);
		rigidBody2D.AddForce(moveForce * speed);

		this.accumulatingForce = moveForce.normalized * accumulatingSpeed;
	}

	protected override void FixedUpdate ()
	{
		if (this.mode == Mode.Starting) {
			// This switches once the missile's x drops below the player's; zeroing the velocity
			// makes the dive start from rest.
			if (transform.position.x < objPlayer.transform.position.x) {
				this.mode = Mode.Engaged;
				rigidBody2D.velocity = Vector2.zero;
				
				if (transform.position.y > objPlayer.transform.position.y ) {
					moveForce = new Vector3(0f, -speed, 0f);
					// The force is speed times speed along the dive; speed 5 gives a force of 25.
					rigidBody2D.AddForce(moveForce * speed);
					diveRotation = Quaternion.Euler(0f, 0f, -90f);
					this.accumulatingForce = moveForce.normalized * accumulatingSpeed;
				} else {
					moveForce = new Vector3(0f, speed, 0f);
					rigidBody2D.AddForce(moveForce * speed);
					diveRotation = Quaternion.Euler(0f, 0f, 90f);
					this.accumulatingForce = moveForce.normalized * accumulatingSpeed;
				}
			} else {
				rigidBody2D.AddForce(this.accumulatingForce);
			}
		} else if (mode == Mode.Engaged) {
			// Each step turns a quarter of the remaining angle toward -90 or 90 degrees.
			transform.rotation = Quaternion.Slerp(transform.rotation, diveRotation, 0.25f);
			rigidBody2D.AddForce(this.accumulatingForce);
		}
	}
}
