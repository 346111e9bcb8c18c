/*
 * Moves an enemy that marches in rows. It lerps to an engage location, then a coroutine sets a new
 * grid target every updateMoveTime seconds, sweeping sideways and stepping vertically at the end
 * of each row. It is destroyed once it leaves the top or bottom of the screen.
 */
using UnityEngine;
using System.Collections;

public class EnemyInvader : EnemyLerpBase
{
	public int horizontalMovesCount = 7;
	public float horizontalMoveDistance = 1f;
	public float verticalMoveDistance = -1f;
	public float updateMoveTime = 1f;
	public float additionalYForce;
	public float additionalXForce;
	public bool moveRight = true;
	private Vector2 targetPosition = Vector2.zero;
	private float xComponent;
	private float yComponent;
	private int moveCount;
	protected Animator anim;
	private Rigidbody2D rigidBody2D;
	
	void Start ()
	{
		rigidBody2D = GetComponent<Rigidbody2D>();
		
		if (initialLerpSpeed == 0f) {
			initialLerpSpeed = speed;
		}

		engageLocation = new Vector3(transform.position.x + initialLerpX,
		                                   transform.position.y + initialLerpY,
		                                   0f);
		
		// A positive takeDamageAfterDistance starts the enemy with okToTakeDamage off and records
		// its start position.
		if (this.takeDamageAfterDistance > 0f) {
			this.okToTakeDamage = false;
			this.startLocation = transform.position;
		}
	}

	protected override void FixedUpdate ()
	{
		if (GameManager.Instance.IsPaused) {
			return;
		}

		base.FixedUpdate();

		// A target at the origin counts as unset, so nothing moves in Engaged until Engage assigns
		// a target.
		if (enemyMode == Shooter.EnemyMode.Engaged && targetPosition != Vector2.zero) {
			transform.position = Vector2.Lerp(transform.position, targetPosition, speed * Time.deltaTime);
		} else if (this.enemyMode == Shooter.EnemyMode.Starting) {
			transform.position = Vector2.Lerp(transform.position, engageLocation, this.initialLerpSpeed * Time.deltaTime);

			// Within 0.25 units of the engage location, the march begins.
			if (Vector2.Distance(transform.position, engageLocation) < 0.25f) {
				Engage();
			}
		}

		// Kill off if it's off screen
		if (this.verticalMoveDistance > 0f) {
			// The sign of verticalMoveDistance decides which edge removes the enemy, y 7 above or
			// -7 below; a value of 0 turns removal off.
			if (transform.position.y > 7f) {
				Destroy(this.gameObject);
			}
		} else if (this.verticalMoveDistance < 0f) {
			if (transform.position.y < -7f) {
				Destroy(this.gameObject);
			}
		}
	}
	
	private void Engage ()
	{
		if (waitForDeathMessage != string.Empty) {
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
		}

		rigidBody2D.velocity = Vector3.zero;
		enemyMode = Shooter.EnemyMode.Engaged;
		targetPosition = engageLocation;
		xComponent = engageLocation.x;
		yComponent = engageLocation.y;
		StartCoroutine("SetTargetPosition");
	}
	
	private IEnumerator SetTargetPosition()
	{
		// After 100 targets the coroutine ends and the enemy stays on its last target.
		for (int i = 0; i < 100; i++) {
			ProcessSetTargetPosition();
			yield return new WaitForSeconds(updateMoveTime);
		}
	}
	
	private void ProcessSetTargetPosition()
	{
		this.moveCount++;
		
		// Every horizontalMovesCount-th move is a row step instead of a sideways one and flips the
		// direction; with the defaults 7, 1 and -1, moves 1 to 6 go right 1 unit each, move 7
		// drops 1 unit, and moves 8 to 13 go left. horizontalMovesCount must not be zero, since it
		// is a divisor.
		if (this.moveCount > 0 && this.moveCount % this.horizontalMovesCount == 0) {
			this.moveRight = !this.moveRight;
			this.yComponent += this.verticalMoveDistance;
		} else if (this.moveRight) {
			this.xComponent += this.horizontalMoveDistance;
		} else {
			this.xComponent -= this.horizontalMoveDistance;
		}

		this.targetPosition = new Vector2(this.xComponent, this.yComponent);
	}
}
