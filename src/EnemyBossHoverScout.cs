/*
 * Boss that glides to an engage point, then hops between four waypoints at a speed re-rolled each
 * second while cycling through attacks. Engage fires bullets after 2 seconds and starts hopping
 * after 3.5 seconds. Each attack schedules RevertToEngagedStateAfterShooting, which restores
 * Engaged and, 2 seconds later, calls ShootRandom to pick the next attack. The energy shot and the
 * rocket salvo first move the boss to the player's height, and FixedUpdate launches them once on
 * arrival using mode, arrivedAtDestination and performedActionAtDestination.
 */
using UnityEngine;

public class EnemyBossHoverScout : EnemyBossBase 
{
	private ShootBullets barrelBullets;
	private ShootBullets2 barrelEnergyBullet;
	private float moveSpeed;
	public float minSpeed = 2;
	public float maxSpeed = 5;
	private Vector3 targetPosition = Vector3.zero;
	private Vector3 engagePosition;
	private bool arrivedAtDestination;
	private bool performedActionAtDestination;
	private Mode mode;
	private GameObject objPlayer;
	
	public Transform barrelFrontPos;
	public GameObject laserWarmup;
	public GameObject missile;
	private Vector3 pos1;
	private Vector3 pos2;
	private Vector3 pos3;
	private Vector3 pos4;
	
	// Use this for initialization
	void Start () 
	{
		if (initialLerpSpeed == 0)
		{
			initialLerpSpeed = speed;
		}
		
        engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		
		// Waypoints: with engagePosition (5, 0) these are (5, 1.75), (3.75, 3), (5, -1.75) and
		// (3.75, -3).
		pos1 = new Vector3(engagePosition.x,engagePosition.y + 1.75f,0);
		pos2 = new Vector3(engagePosition.x - 1.25f, engagePosition.y + 3,0);
		pos3 = new Vector3(engagePosition.x,engagePosition.y - 1.75f,0);
		pos4 = new Vector3(engagePosition.x - 1.25f, engagePosition.y - 3,0);
		
		targetPosition = engagePosition;
		
		barrelBullets = gameObject.GetComponent<ShootBullets>();
		barrelEnergyBullet = gameObject.GetComponent<ShootBullets2>();
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		
		moveSpeed = initialLerpSpeed;
	}
	
	protected override void FixedUpdate () 
	{
		base.FixedUpdate();
		
		if (targetPosition != Vector3.zero && !arrivedAtDestination)
		{
			transform.position = Vector3.Lerp (transform.position, targetPosition, moveSpeed * Time.deltaTime);
			
			if (Vector2.Distance (transform.position, targetPosition) < 0.2f)
			{
				arrivedAtDestination = true;					
			}
		}
		
		if (mode == Mode.Starting && arrivedAtDestination)
		{
			Engage();	
			if (waitForDeathMessage != string.Empty)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
			}
		}
		
		// Keeps hopping: each arrival in Engaged picks the next waypoint.
		if (mode == Mode.Engaged && arrivedAtDestination)
		{
			SetTargetPosition();
		}
		
		// performedActionAtDestination makes each lined-up attack fire once per approach.
		if (mode == Mode.ShootRockets && arrivedAtDestination && !performedActionAtDestination)
		{
			performedActionAtDestination = true;
			ShootRockets();
		}
		else if (mode == Mode.ShootEnergyWeapon && arrivedAtDestination && !performedActionAtDestination)
		{
			performedActionAtDestination = true;
			ProcessLaserWarmup();
			// The warm-up appears now, and the energy shot follows 0.8 seconds later.
			Invoke ("ShootEnergyBullet", 0.8f);
		}
	}

	void ChangeSpeed()
	{
		moveSpeed = Random.Range(minSpeed, maxSpeed);
	}
	
	void Engage()
	{
		mode = Mode.Engaged;
		// Re-rolls moveSpeed between minSpeed and maxSpeed every second, starting at 0.1 seconds.
		InvokeRepeating ("ChangeSpeed", 0.1f, 1);
		Invoke ("ShootBullets", 2);
		Invoke ("SetTargetPosition", 3.5f);
	}
	
	void ShootRandom()
	{
		// Integer range 0 to 99: 0 to 32 fires bullets and keeps hopping, 33 to 65 lines up for
		// the energy shot, and 66 to 99 lines up at top speed for rockets.
		int randomWeapon = Random.Range (0, 100);
		if (randomWeapon < 33)
		{
			ShootBullets();	
			// ChangeSpeed overwrites this within a second.
			moveSpeed = maxSpeed;
			mode = Mode.Engaged;
		}
		else if (randomWeapon < 66)
		{
			targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
			mode = Mode.ShootEnergyWeapon;
			arrivedAtDestination = false;
			performedActionAtDestination = false;
		}
		else
		{
			targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
			moveSpeed = maxSpeed;
			mode = Mode.ShootRockets;
			arrivedAtDestination = false;
			performedActionAtDestination = false;
		}
	}

	void ShootBullets()
	{
		barrelBullets.Shoot(facingRight);
		// Chain: 2 seconds to the revert, then 2 more seconds to the next ShootRandom.
		Invoke ("RevertToEngagedStateAfterShooting", 2);
	}
	
	void ProcessLaserWarmup()
	{
		// The warm-up sits 1 unit to the right of barrelFrontPos.
		Vector2 position = new Vector2(barrelFrontPos.position.x + 1, barrelFrontPos.position.y);
		Instantiate (laserWarmup, position, Quaternion.Euler(new Vector3(0, 0, 90)));
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
	}

	void ShootEnergyBullet()
	{
		barrelEnergyBullet.Shoot(facingRight);
		Invoke ("RevertToEngagedStateAfterShooting", 2);
	}
	
	void ShootRockets()
	{
		if (!GameManager.Instance.IsPaused)
		{
			// All four missiles share one random direction.
			Shooter.ShootDirection shootDirection = (Helper.GetZeroOrOne() == 0) ? Shooter.ShootDirection.Straight : Shooter.ShootDirection.Angled;
			
			GameObject objMissile = Instantiate (missile, transform.position, Quaternion.Euler(0,0,180)) as GameObject;
			EnemyMissile enemyMissile = objMissile.GetComponent<EnemyMissile>();
			// Each missile gets a lerpLocation 0.8 or 2.2 units above or below the boss.
			enemyMissile.lerpLocation = new Vector2(transform.position.x, transform.position.y + 0.8f);
			enemyMissile.shootDirection = shootDirection;
			
			GameObject objMissile1 = Instantiate (missile, transform.position, Quaternion.Euler(0,0,180)) as GameObject;
			EnemyMissile enemyMissile1 = objMissile1.GetComponent<EnemyMissile>();
			enemyMissile1.lerpLocation = new Vector2(transform.position.x, transform.position.y - 0.8f);
			enemyMissile1.shootDirection = shootDirection;
			
			GameObject objMissile2 = Instantiate (missile, transform.position, Quaternion.Euler(0,0,180)) as GameObject;
			EnemyMissile enemyMissile2 = objMissile2.GetComponent<EnemyMissile>();
			enemyMissile2.lerpLocation = new Vector2(transform.position.x, transform.position.y + 2.2f);
			enemyMissile2.shootDirection = shootDirection;		
			
			GameObject objMissile3 = Instantiate (missile, transform.position, Quaternion.Euler(0,0,180)) as GameObject;
			EnemyMissile enemyMissile3 = objMissile3.GetComponent<EnemyMissile>();	
			enemyMissile3.lerpLocation = new Vector2(transform.position.x, transform.position.y - 2.2f);
			enemyMissile3.shootDirection = shootDirection;
			
			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.Rocket));
		}
		
		// Scheduled even when paused, so the attack cycle carries on.
		Invoke ("RevertToEngagedStateAfterShooting", 2.5f);
	}
	
	void RevertToEngagedStateAfterShooting()
	{
		// After a lined-up attack, arrivedAtDestination is still true, so the next FixedUpdate
		// picks a waypoint and hopping resumes.
		mode = Mode.Engaged;
		Invoke ("ShootRandom", 2);
	}

	void SetTargetPosition()
	{
		arrivedAtDestination = false;
		// Quarters of 0 to 99 choose pos1 to pos4; clearing arrivedAtDestination restarts movement
		// in FixedUpdate.
		int random = Random.Range(0, 100);
		if (random < 25)
		{
			targetPosition = pos1;
		}
		else if (random < 50)
		{
			targetPosition = pos2;	
		}
		else if (random < 75)
		{
			targetPosition = pos3;	
		}
		else if (random < 100)
		{
			targetPosition = pos4;	
		}
	}
	
	enum Mode
	{
		Starting,
		Engaged,
		ShootEnergyWeapon,
		ShootRockets
	}
}
