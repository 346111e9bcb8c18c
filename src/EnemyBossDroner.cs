/*
 * Boss that turns toward the player every FixedUpdate, glides to an engage point, and then shadows
 * the player vertically while firing on timers. Arrival during Starting sets arrivedAtDestination,
 * and the next step calls Engage. Engage switches to Engaged and starts three InvokeRepeating
 * loops: retargeting, twin-barrel volleys and a front weapon.
 */
using UnityEngine;

public class EnemyBossDroner : EnemyBossBase 
{
	private ShootBullets barrelTop;
	private ShootBullets2 barrelBottom;
	private ShootBullets3 barrelFront;
	private ShootBullets4 barrelFrontBullets;
	private float moveSpeed;
	private Vector3 targetPosition = Vector3.zero;
	private Vector3 engagePosition;
	private bool arrivedAtDestination;
	private float rotationAngle;
	public Transform laserLaunch;
	public GameObject laserWarmup;
	public GameObject laser;
	private Shooter.EnemyMode mode;
	private GameObject objPlayer;
	
	// Use this for initialization
	void Start () 
	{
		if (initialLerpSpeed == 0)
		{
			initialLerpSpeed = speed;
		}
		
        engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		targetPosition = engagePosition;
		
		barrelTop = gameObject.GetComponent<ShootBullets>();
		barrelBottom = gameObject.GetComponent<ShootBullets2>();
		barrelFront = gameObject.GetComponent<ShootBullets3>();
		barrelFrontBullets = gameObject.GetComponent<ShootBullets4>();
		
		// FixedUpdate reads this player object every step.
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		
		moveSpeed = initialLerpSpeed;
	}
	
	protected override void FixedUpdate () 
	{
		base.FixedUpdate();
					
		rotationAngle = Helper.GetAngle(transform.position, objPlayer.transform.position);

  		Quaternion newRotation = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
		transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 10);
		
		if (mode == Shooter.EnemyMode.Starting)
		{
			if (!arrivedAtDestination)
			{
				transform.position = Vector3.Lerp (transform.position, targetPosition, moveSpeed * Time.deltaTime);
				
				if (Vector2.Distance (transform.position, targetPosition) < 0.2f)
				{
					arrivedAtDestination = true;	
				}
			}
			else
			{
				// Engage changes the mode, so this branch and the death-message post run only
				// once.
				Engage();
				if (waitForDeathMessage != string.Empty)
				{
					NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
				}
			}
		}
		else  if (mode == Shooter.EnemyMode.Engaged)
		{			
			// A zero target means none is set, and within 0.2 units the boss holds position.
			if (targetPosition != Vector3.zero)
			{
				if (Vector2.Distance (transform.position, targetPosition) > 0.2f)
				{
					transform.position = Vector3.Lerp (transform.position, targetPosition, moveSpeed * Time.deltaTime);
				}
			}
		}	
	}
	
	void SetTargetPosition()
	{
		// Mirrors the player's height: a player at y 2 gives a target y of -2, with x unchanged.
		targetPosition = new Vector3(transform.position.x, -objPlayer.transform.position.y);
	}
	
	void Engage()
	{
		mode = Shooter.EnemyMode.Engaged;
		InvokeRepeating ("SetTargetPosition", 0.001f, 0.01f);
		// Twin barrels fire every 1.6 seconds starting at 0.1 seconds; the front weapon fires
		// every 4.3 seconds starting at 5 seconds.
		InvokeRepeating ("ShootDroneBullets", 0.1f, 1.6f);
		InvokeRepeating ("ShootRayBullet", 5, 4.3f);
	}
	
	void ShootDroneBullets()
	{
		barrelTop.Shoot(facingRight);
		barrelBottom.Shoot(facingRight);
	}
	
	void ShootRayBullet()
	{
		// Helper.GetZeroOrOne picks between the two front barrels.
		if (Helper.GetZeroOrOne() == 0)
		{
			barrelFront.Shoot(facingRight);
		}
		else
		{
			barrelFrontBullets.Shoot(facingRight);	
		}
	}
}
