/*
 * Boss that glides to an engage point, hops between four waypoints around it at a speed re-rolled
 * each second, and alternates side-gun volleys with a laser. A volley's FireComplete callback
 * leads, 3 seconds later, to ShootLaser, which lines the boss up with the player's height. On
 * arrival FixedUpdate fires the warm-up and the laser, and ProcessShootLaser then schedules Engage
 * and the next volley. FixedUpdate drives all of this by reading mode, arrivedAtDestination and
 * performedActionAtDestination, which the timed methods set.
 */
using UnityEngine;

public class EnemyBossFighter : EnemyBossBase 
{
	private ShootBullets barrelTop_1;
	private ShootBullets2 barrelBottom_1;
	private ShootBullets3 barrelTop_2;
	private ShootBullets4 barrelBottom_2;
	public NoOfBarrels noOfBarrels;
	private float moveSpeed;
	public float minSpeed = 2;
	public float maxSpeed = 5;
	private Vector3 targetPosition = Vector3.zero;
	private Vector3 engagePosition;
	private bool arrivedAtDestination;
	private bool performedActionAtDestination;
	private Mode mode;
	private GameObject objPlayer;
	private Animator anim;
	private string previousTrigger = "Idle";
	private Vector3 pos1;
	private Vector3 pos2;
	private Vector3 pos3;
	private Vector3 pos4;
	
	public Transform barrelFront;
	public GameObject laserWarmup;
	public GameObject laser;
	public GameObject marker;

	private void SetAnim(string trigger)
	{
		// Skips setting the same trigger twice in a row; previousTrigger starts as Idle.
		if (trigger == previousTrigger)
		{
			return;
		}
		
		anim.SetTrigger(trigger);	
		previousTrigger = trigger;
	}
	
	// Use this for initialization
	void Start () 
	{
		if (initialLerpSpeed == 0)
		{
			initialLerpSpeed = speed;
		}
		
        engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		
		// Waypoints: with engagePosition (5, 0) these are (5, 1.75), (3, 3), (5, -1.75) and (3,
		// -3).
		pos1 = new Vector3(engagePosition.x,engagePosition.y + 1.75f,0);
		pos2 = new Vector3(engagePosition.x - 2, engagePosition.y + 3,0);
		pos3 = new Vector3(engagePosition.x,engagePosition.y - 1.75f,0);
		pos4 = new Vector3(engagePosition.x - 2, engagePosition.y - 3,0);
		
		targetPosition = engagePosition;

		barrelTop_1 = gameObject.GetComponent<ShootBullets>();
		// Only the top barrel of each pair gets the completion callback.
		barrelTop_1.FireComplete = ShootBulletsComplete;
		barrelBottom_1 = gameObject.GetComponent<ShootBullets2>();
		
		if (noOfBarrels == NoOfBarrels.Four)
		{
			barrelTop_2 = gameObject.GetComponent<ShootBullets3>();
			barrelTop_2.FireComplete = ShootBulletsComplete;
			barrelBottom_2 = gameObject.GetComponent<ShootBullets4>();
		}
		
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		anim = GetComponent<Animator>();
		
		SetAnim ("Spin");
		
		moveSpeed = initialLerpSpeed;
	}
	
	protected override void FixedUpdate () 
	{
		base.FixedUpdate();
		
		// A zero target counts as no target.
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
			Invoke ("ShootSideGuns", 4);
			
			if (waitForDeathMessage != string.Empty)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
			}
		}
		
		// Picks a new waypoint as soon as one is reached; on the step where Engage runs, this
		// fires at once because Engage has just set Engaged.
		if (mode == Mode.Engaged && arrivedAtDestination)
		{
			SetTargetPosition();
		}
		
		// performedActionAtDestination makes the warm-up and the laser fire once per approach.
		if (mode == Mode.ShootLaser && arrivedAtDestination && !performedActionAtDestination)
		{
			SetAnim("Idle");
			
			performedActionAtDestination = true;
			Invoke ("ProcessLaserWarmup", 0.01f);
			Invoke ("ProcessShootLaser", 0.9f);
		}
	}

	void ChangeSpeed()
	{
		moveSpeed = Random.Range(minSpeed, maxSpeed);
	}
	
	void Engage()
	{
		mode = Mode.Engaged;
		InvokeRepeating ("ChangeSpeed", 0.1f, 1);
		Invoke ("SetTargetPosition", 1);
	}
	
	void ShootSideGuns()
	{
		SetAnim ("Shoot");
		if (noOfBarrels == NoOfBarrels.Two)
		{
			barrelTop_1.Shoot(facingRight);
			barrelBottom_1.Shoot(facingRight);
		}
		else
		{
			// Integer range 0 to 99: 0 to 49 fires the first pair, 50 to 99 fires the second.
			int randomNumber = Random.Range (0, 100);
			if (randomNumber < 50)
			{								
				barrelTop_1.Shoot(facingRight);
				barrelBottom_1.Shoot(facingRight);
			}
			else if (randomNumber < 100)
			{
				barrelTop_2.Shoot(facingRight);
				barrelBottom_2.Shoot(facingRight);
			}
		}
	}
	
	void ShootLaser()
	{
		// Keeps x and takes the player's y. Leaving Engaged stops waypoint picking, and the
		// cleared flags rearm the arrival branch in FixedUpdate.
		targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
		mode = Mode.ShootLaser;
		arrivedAtDestination = false;
		performedActionAtDestination = false;
	}
	
	void ProcessLaserWarmup()
	{
		SetAnim ("Idle");
		
		Instantiate (laserWarmup, barrelFront.position, Quaternion.Euler(new Vector3(0, 0, 90)));
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
	}
	
	void ProcessShootLaser()
	{
		// While paused the laser is skipped, but the follow-up timers are still set, so the cycle
		// resumes.
		if (!GameManager.Instance.IsPaused)
		{
			Instantiate (laser, barrelFront.position, Quaternion.Euler(new Vector3(0, 0, 180)));
			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.EnergyBeam));
		}

		Invoke ("Engage", 3);
		Invoke ("ShootSideGuns", 4);
	}
	
	void ShootBulletsComplete()
	{
		SetAnim ("Spin");
		Invoke ("ShootLaser", 3);
	}
	
	void SetTargetPosition()
	{
		arrivedAtDestination = false;
		int random = Random.Range(0, 100);
		// Quarters of 0 to 99 choose pos1 to pos4; clearing arrivedAtDestination lets FixedUpdate
		// move the boss again.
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
	
	public enum NoOfBarrels
	{
		Two,
		Four
	}
	
	enum Mode
	{
		Starting,
		Engaged,
		ShootLaser
	}
}
