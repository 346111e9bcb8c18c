/*
 * Drives a segmented enemy that loops along a waypoint path, where only the instance with isParent
 * set holds health, shoots and spawns body parts. The parent fills its waypoints through
 * SetupWayPoints, then spawns five body instances at its own start position, each with its own
 * WayPoints built from the parent's points and the parent's speed, so they trail it along the same
 * loop. Hits on any part are charged to the parent's HP, and when the parent dies it destroys all
 * five parts.
 */
using UnityEngine;
using System.Collections;

public class EnemySplinedSnakeBase : EnemyBase {

	public float initialShootDelay = 1f;
	public float shootInterval = 2f;
	private Vector3 targetPosition = Vector3.zero;
	public WayPoints _wayPoints;
	public GameObject marker;
	public bool childrenLookForward;
	public bool invertYCoords;
	public GameObject bodyClockWise;
	public GameObject bodyAntiClockWise;
	private GameObject body1;
	private GameObject body2;
	private GameObject body3;
	private GameObject body4;
	private GameObject body5;
	private EnemySplinedSnakeBase parentScript;
	private EnemySplinedSnakeBase bodyScript;
	public float timeBetweenFirstBodyPart = 1.0f;
	public float timeBetweenBodyParts = 1.0f;

	private bool arrivedAtDestination;
	private Vector3 instanciatePosition;
	private ShootBullets shootBullets;
	private Vector2 lastPosition;
	public bool isParent;
	private ShootBullets shootPoint1;

	// Use this for initialization
	void Start () {

		if (isParent)
		{
			instanciatePosition = transform.position;
			SetupWayPoints();

			shootPoint1 = GetComponent<ShootBullets>();
			if (waitForDeathMessage != string.Empty)
				Invoke("PostWaitForDeath", 0.25f);
			shootBullets = GetComponent<ShootBullets>();
			StartCoroutine("ProcessShoot");
		}
		// This also runs for body parts: their _wayPoints is assigned right after Instantiate,
		// before their Start runs, so every part begins by heading to the first point.
		targetPosition = _wayPoints.points[0];
		if (isParent)
			StartCoroutine("InstanciateBodyPart");
	}

	void PostWaitForDeath()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
	}

	protected override void FixedUpdate () {

		if (isParent && HP <= 0 && !dead)
			Die();

		// A target of exactly Vector3.zero counts as no target, so nothing moves until one is set;
		// arrival is judged in 2D, within 0.2 units.
		if (targetPosition != Vector3.zero && !arrivedAtDestination)
		{
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * speed);
			if (Vector2.Distance(transform.position, targetPosition) < 0.2f)
				arrivedAtDestination = true;
		}

		if (arrivedAtDestination)
		{
			targetPosition = _wayPoints.GetNextLoop();
			arrivedAtDestination = false;
		}

		// Body parts turn to face their motion only when childrenLookForward is set; the heading
		// comes from the move since the previous step and is eased in by 7.5% per step.
		if (isParent || childrenLookForward)
		{
			// rotate towards direction
			var targetRotation = Quaternion.AngleAxis(Helper.GetAngle(lastPosition, transform.position),
				Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.075f);

			lastPosition = transform.position;
		}
	}

	IEnumerator InstanciateBodyPart()
	{
		yield return new WaitForSeconds(timeBetweenFirstBodyPart);
		for (int i=1;i<=5;i++)
		{
			// Odd i (1, 3, 5) uses bodyAntiClockWise and even i uses bodyClockWise; with the
			// default delays the parts appear 1, 2, 3, 4 and 5 seconds after Start.
			GameObject bodyPart = i % 2 != 1 ? bodyClockWise : bodyAntiClockWise;
			var bodyInstance = Instantiate(bodyPart, instanciatePosition, Quaternion.identity) as GameObject;
			var childSnake = bodyInstance.GetComponent<EnemySplinedSnakeBase>();
			childSnake.speed = speed;
			childSnake._wayPoints = new WayPoints(this._wayPoints.points);
			childSnake.parentScript = this;
			switch (i)
			{
				case 1: body1 = bodyInstance; break;
				case 2: body2 = bodyInstance; break;
				case 3: body3 = bodyInstance; break;
				case 4: body4 = bodyInstance; break;
				case 5: body5 = bodyInstance; break;
			}
			yield return new WaitForSeconds(timeBetweenBodyParts);
		}
	}

	IEnumerator ProcessShoot()
	{
		yield return new WaitForSeconds(initialShootDelay);

		while (true)
		{
			shootBullets.Shoot(facingRight);
			yield return new WaitForSeconds(shootInterval);
		}
	}

	public void ProcessFireComplete()
	{
	}

	protected override void Die()
	{
		Destroy(body1);
		Destroy(body2);
		Destroy(body3);
		Destroy(body4);
		Destroy(body5);
		base.Die();
	}

	void BeginDeath()
	{
		targetPosition = Helper.ScreenCentre();
		arrivedAtDestination = false;
	}

	protected virtual void SetupWayPoints()
	{
		Debug.Log("EnemySplinedSnake SetupWayPoints need to be overriden!!");
	}

	void Shoot1()
	{
		shootPoint1.Shoot(facingRight);
	}

	protected override void OnTriggerEnter2D(Collider2D col) 
	{
		switch (col.tag)
		{
			case "Bullet" :
				// Body parts have no health of their own, so damage is taken from the parent,
				// whose FixedUpdate calls Die once HP reaches zero.
				if (isParent)
					this.HP -= Gun.bulletPower;
				else
					parentScript.HP -= Gun.bulletPower;
				Destroy (col.transform.gameObject);
				ApplyDamage();
				break;
			
			case "Missile" :
				if (isParent)
					this.HP -= Gun.missilePower;
				else
					parentScript.HP -= Gun.missilePower;
				NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
				Destroy (col.transform.gameObject);
				ApplyDamage();
				break;
		}   
	}   
}
