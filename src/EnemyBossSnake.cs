/*
 * Controls a segmented boss made of one head object (isParent) and five body objects of this same
 * class that trail it along a looping path. The head builds a splined path, starts four repeating
 * shooters and spawns the body parts one at a time from a coroutine. Each part gets its own
 * WayPoints built from the head's points. Every segment moves along its waypoints at constant
 * speed in FixedUpdate. Hits on any segment reduce the head's HP, and once that reaches zero the
 * head flies to screen centre and destroys itself and the body parts.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossSnake : EnemyBossBase 
{	
	public WayPoints _wayPoints;
	public GameObject marker;
	public GameObject bodyClockWise;
	public GameObject bodyAntiClockWise;
	private GameObject body1;
	private GameObject body2;
	private GameObject body3;
	private GameObject body4;
	private GameObject body5;
	/// <summary>
	/// Set only on body parts, by the head when it spawns them; the head leaves it null and uses
	/// its own HP.
	/// </summary>
	private EnemyBossSnake parent;
	private EnemyBossSnake bodyScript;

	private bool arrivedAtDestination;
	/// <summary>
	/// The head's position in Start, where the body parts later spawn.
	/// </summary>
	private Vector3 instanciatePosition;

	/// <summary>
	/// Only the head's FixedUpdate sets Dieing; body parts keep the default and follow the path
	/// until the head's Die destroys them.
	/// </summary>
	private Shooter.EnemyMode enemyMode;

	private ShootBullets shootBullets;
	/// <summary>
	/// The head's position on the previous step, used to work out its heading.
	/// </summary>
	private Vector2 lastPosition;
	
	public bool isParent = false;
	public float initialShootDelay = 1f;
	public float shootInterval = 2f;
	
	private Vector3 targetPosition = Vector3.zero;
	public float timeBetweenBodyParts = 1f;

	private ShootBullets shootPoint1;
	private ShootBullets2 shootPoint2;
	private ShootBullets3 shootPoint3;
	private ShootBullets4 shootPoint4;

	void Start()
	{
		// The four shooters start at 3, 4, 5 and 6 s; the first two repeat every 3 s and the last
		// two every 5 s.
		if(isParent){
			instanciatePosition = transform.position;
			SetupWayPoints();

			shootPoint1 = GetComponent<ShootBullets>();
			shootPoint2 = GetComponent<ShootBullets2>();
			shootPoint3 = GetComponent<ShootBullets3>();
			shootPoint4 = GetComponent<ShootBullets4>();
			InvokeRepeating("Shoot1", 3f, 3f);
			InvokeRepeating("Shoot2", 4f, 3f);
			InvokeRepeating("Shoot3", 5f, 5f);
			InvokeRepeating("Shoot4", 6f, 5f);

			if(waitForDeathMessage != string.Empty){
				Invoke("PostWaitForDeath", 0.5f);
			}
		}
		
		// Also runs for body parts, whose _wayPoints is assigned by the head right after
		// Instantiate and before their Start runs.
		targetPosition = _wayPoints.points[0];
		
		if(isParent){
			// Instantiate prefabs for body parts
			StartCoroutine ("InstanciateBodyPart", 1f);
		}
	}
	
	private void PostWaitForDeath(){
		NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
	}

	protected override void FixedUpdate()
	{
		// Check for death
		if(isParent && HP <= 0 && !dead)
		{
			BeginDeath();
			enemyMode = Shooter.EnemyMode.Dieing;
		}
		
		// If not waiting for destination, move to target position
		if(targetPosition != Vector3.zero && !arrivedAtDestination){
			
			// Move towards destination position
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * speed);
			
			// Check if arrived at destination
			if(Vector2.Distance(transform.position, targetPosition) < 0.2f){
				arrivedAtDestination = true;
			}
		}
		
		// On arrival, a dying head calls Die; every other segment takes the next waypoint from its
		// looping list. MoveTowards keeps the speed constant.
		if(arrivedAtDestination){

			if(enemyMode == Shooter.EnemyMode.Dieing){
				Die();
			}
			else{
				targetPosition = _wayPoints.GetNextLoop();
				arrivedAtDestination = false;
			}
		}
		
		// If parent, update direction to face
		if(isParent){
			// Rotate to face new direction
			Quaternion rot = Quaternion.AngleAxis(Helper.GetAngle(lastPosition, transform.position), Vector3.forward);
			// Turns the head 10% of the way toward its direction of travel each step, which
			// smooths the heading.
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, 0.1f);
			lastPosition = transform.position;
		}
	}
	
	IEnumerator InstanciateBodyPart()
	{
		// After 0.55 s, spawns parts alternating anti-clockwise (odd i) and clockwise (even i),
		// pausing timeBetweenBodyParts after each; with the default 1 s the fifth appears 4.55 s
		// after the coroutine starts.
		yield return new WaitForSeconds(0.55f);
		
		// Instanciate 5 prefabs
		for(int i=1; i<=5; i++)
		{
			GameObject bodyPart;

			if(i % 2 == 1){
				bodyPart = bodyAntiClockWise;
			}
			else{
				bodyPart = bodyClockWise;
			}
			GameObject bodyInstance = Instantiate (bodyPart, instanciatePosition, Quaternion.identity) as GameObject;
			EnemyBossSnake enemyBossSnakeChild = bodyInstance.GetComponent<EnemyBossSnake>();
			// Each part copies the head's speed and gets a separate WayPoints built from the same
			// points, so it traces the same route from the spawn point.
			enemyBossSnakeChild.speed = speed;
			enemyBossSnakeChild._wayPoints = new WayPoints(_wayPoints.points);
			enemyBossSnakeChild.parent = this;
			
			// Assign to global variable used for Die method
			switch (i)
			{
				// Kept in fields so that the head's Die can destroy them.
				case 1:
				body1 = bodyInstance;
				break;
				case 2:
				body2 = bodyInstance;
				break;
				case 3:
				body3 = bodyInstance;
				break;
				case 4:
				body4 = bodyInstance;
				break;
				case 5:
				body5 = bodyInstance;
				break;
			}
			yield return new WaitForSeconds(timeBetweenBodyParts);
		}
	}
	
	private void Shoot(){
	}
	
	public void ProcessFireComplete(){
	}
	
	protected override void Die()
	{
		// Destroy all body parts
		Destroy (body1);
		Destroy (body2);
		Destroy (body3);
		Destroy (body4);
		Destroy (body5);
		
		base.Die();
	}

	private void BeginDeath()
	{
		// The head heads for screen centre, and FixedUpdate calls Die once it arrives because
		// enemyMode is Dieing.
		targetPosition = Helper.ScreenCentre();
		arrivedAtDestination = false;
	}
	
	private void SetupWayPoints()
	{
		// Setup path points
		var tmpList = new System.Collections.Generic.List<Vector3> ();
		// Control points for the head's route; the result of GetSplinedWayPoints replaces any
		// _wayPoints set before, and the body parts later copy its points.
		tmpList.Add(new Vector3(10f, 3.5f));
		tmpList.Add(new Vector3(7.5f, 3.5f));
		
		tmpList.Add(new Vector3(-5f, 3.5f));
		tmpList.Add(new Vector3(-6.5f, 2.5f));
		tmpList.Add(new Vector3(-7.5f, 1f));
		tmpList.Add(new Vector3(-7.5f, -1f));
		tmpList.Add (new Vector3 (-6.5f, -2.5f));
		tmpList.Add (new Vector3(-5f, -3.5f));
		
		tmpList.Add(new Vector3(7.5f, -3.5f));
		
		tmpList.Add(new Vector3(7.5f, 3.5f));
		
		tmpList.Add(new Vector3(1f, 3.5f));
		tmpList.Add(new Vector3(1f, -8f));
		tmpList.Add(new Vector3(12f, -8f));
		tmpList.Add(new Vector3(12f, 0f));
		
		tmpList.Add(new Vector3(0f, 0f));
		tmpList.Add(new Vector3(0f, 1.5f));
		
		tmpList.Add(new Vector3(0f, 8f));
		tmpList.Add(new Vector3(10f, 8f));
		
		tmpList.Add(new Vector3(-4f, -7.5f));
		tmpList.Add(new Vector3(-10f, -5.5f));
		tmpList.Add(new Vector3(2f, 7f));
		tmpList.Add(new Vector3(12f, 8f));
		
		tmpList.Add (new Vector3(-0.5f, -3.75f));
		tmpList.Add (new Vector3(-2f, -3.75f));
		tmpList.Add (new Vector3(-10f, -3.75f));
		tmpList.Add (new Vector3(-10f, -8f));
		tmpList.Add (new Vector3(12f, -8f));
		tmpList.Add (new Vector3(12f, -6f));
		
		tmpList.Add (new Vector3(-5f, 8f));
		tmpList.Add (new Vector3(12f, 8f));
		tmpList.Add (new Vector3(12f, 5f));
		tmpList.Add (new Vector3(10f, -3.75f));
		
		_wayPoints = Helper.GetSplinedWayPoints(tmpList, 0.01f);
	}

	private void Shoot1(){
		shootPoint1.Shoot(facingRight);
	}

	private void Shoot2(){
		shootPoint2.Shoot(facingRight);
	}

	private void Shoot3(){
		shootPoint3.Shoot(facingRight);
	}

	private void Shoot4(){
		shootPoint4.Shoot(facingRight);
	}

	protected override void OnTriggerEnter2D(Collider2D col){
		
		switch(col.tag){
		case "Bullet":
			if(isParent){
				// Body parts pass damage to the head, so only the head's HP counts; the projectile
				// is destroyed and ApplyDamage runs on the segment that was hit, and other tags
				// are ignored.
				HP -= Gun.bulletPower;
			}
			else{
				parent.HP -= Gun.bulletPower;
			}
			Destroy (col.transform.gameObject);
			ApplyDamage();
			break;
		case "Missile":
			if(isParent){
				HP -= Gun.missilePower;
			}
			else{
				parent.HP -= Gun.missilePower;
			}
			// Missile hits also post the missile's position as ProcessMissileExplosion.
			NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
			Destroy (col.transform.gameObject);
			ApplyDamage();
			break;
		}	
	}
	
	protected override void OnCollisionEnter2D(Collision2D col){
		if(col.transform.tag == "Player"){
			// Player contact is ignored after death; otherwise it posts PlayerCollision with the
			// negated damage, and the touched segment calls Die if dieOnPlayerCollision is set.
			if(dead){
				return;
			}
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayerCollision", -damageToPlayerOnCollide);
			if(dieOnPlayerCollision){
				Die ();
			}
		}
	}
}
