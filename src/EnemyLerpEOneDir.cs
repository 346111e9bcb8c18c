/*
 * Moves an enemy at constant speed to an engage location, then around a rectangle of four
 * waypoints. At each arrival it may fire once, then heads to the next point and picks a spin or
 * idle animation. Moving, engaging and the action at each waypoint all run from FixedUpdate,
 * coordinated by the arrivedAtDestination and performedActionAtDestination flags.
 */
using UnityEngine;

public class EnemyLerpEOneDir : EnemyLerpBase
{
	private bool arrivedAtDestination;
	private bool performedActionAtDestination = false;
	private WayPoints wayPoints;
	private Vector3 targetPosition = Vector3.zero;
	private Animator anim;
	private ShootBullets shootBullets;
	private ShootBullets2 shootBullets2;
	private string previousTrigger = "Idle";
	
	void Start ()
	{
		if (initialLerpSpeed == 0f) {
			initialLerpSpeed = speed;
		}
		
		engageLocation = new Vector3(transform.position.x + initialLerpX,
		                                   transform.position.y + initialLerpY,
		                                   0f);
		
		wayPoints = new WayPoints();
		// These are the corners of a rectangle 7.5 units wide and 5.5 tall that reaches 5 units
		// left and 2.5 units right of the engage location.
		wayPoints.points.Add(new Vector3(engageLocation.x - 5f, engageLocation.y + 2.75f, 0f));
		wayPoints.points.Add(new Vector3(engageLocation.x + 2.5f, engageLocation.y + 2.75f, 0f));
		wayPoints.points.Add(new Vector3(engageLocation.x + 2.5f, engageLocation.y - 2.75f, 0f));
		wayPoints.points.Add(new Vector3(engageLocation.x - 5f, engageLocation.y - 2.75f, 0f));
		targetPosition = engageLocation;
		anim = GetComponent<Animator>();
		shootBullets = GetComponent<ShootBullets>();

		// The second shooter is optional; Shoot uses it only when it is present.
		if (GetComponent<ShootBullets2>() != null) {
			shootBullets2 = GetComponent<ShootBullets2>();
		}
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		
		if (targetPosition != Vector3.zero && !arrivedAtDestination) {
			// MoveTowards moves a fixed speed * Time.deltaTime each step, unlike a Lerp, so the
			// pace does not slow near the target.
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * speed);
			
			if (Vector2.Distance(transform.position, targetPosition) < 0.2f) {
				arrivedAtDestination = true;
			}
		}
		
		// Engage sets a waypoint as the new target and clears arrivedAtDestination, so this runs
		// once.
		if (enemyMode == Shooter.EnemyMode.Starting && arrivedAtDestination) {
			Engage();
		}

		// performedActionAtDestination limits the action to one per arrival; SetTargetPosition
		// clears both flags for the next leg.
		if (enemyMode == Shooter.EnemyMode.Engaged && arrivedAtDestination && !performedActionAtDestination) {
			performedActionAtDestination = true;
			ShootOrMove();
		}
	}
	
	private void Engage()
	{
		this.enemyMode = Shooter.EnemyMode.Engaged;
		SetTargetPosition();

		if (waitForDeathMessage != string.Empty) {
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
		}
	}
	
	private void ShootOrMove()
	{
		// It fires only when Helper.GetZeroOrOne returns 0, but moves on to the next waypoint
		// either way.
		if (Helper.GetZeroOrOne() == 0) {
			Shoot ();
		}

		SetTargetPosition();
	}

	private void Shoot()
	{
		// Without a second shooter, the first is always used.
		int shooter = shootBullets2 != null ? Helper.GetZeroOrOne() : 0;

		if (shooter == 0) {
			shootBullets.Shoot(facingRight);
		} else {
			shootBullets2.Shoot(facingRight);
		}
	}
	
	private void ShootComplete()
	{
	}

	private void SetTargetPosition()
	{
		if (Helper.GetZeroOrOne() == 0) {
			SetAnim("Spin");
		} else {
			SetAnim("Idle");
		}

		targetPosition = wayPoints.GetNext();
		arrivedAtDestination = performedActionAtDestination = false;
	}
	
	private void SetAnim (string trigger)
	{
		// A repeated trigger is skipped, so the animator is not triggered again when the same
		// choice comes up twice in a row.
		if (trigger == this.previousTrigger) {
			return;
		}
		
		anim.SetTrigger(trigger);
		previousTrigger = trigger;
	}

	private void SetMoveSpeed ()
	{
	}
}
