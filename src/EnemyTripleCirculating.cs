/*
 * Runs a three-part enemy. A parent glides in to a point offset from its spawn, then launches two
 * drones that settle on its launch points, and all three circle on ellipses while the parent
 * schedules both its own fire and the drones' fire. Timing is driven by Invoke: all three switch
 * to Engaged 3 seconds after launch, and EngageParent at 5 seconds starts parent shots 3 seconds
 * later and drone shots 5 seconds later. Drone hits are charged to the parent's HP, and no hit
 * costs HP while the struck object is still Inbound.
 */
using UnityEngine;
using Shooter;

public class EnemyTripleCirculating : EnemyLerpBase {

	public float sinAmplitude = 1.0f;
	public float sinFrequency = 1.0f;
	public float radius = 4.0f;
	public float radiusXMultiplier = 1.85f;
	public float radiusYmultiplier = 1.0f;
	public bool rightToLeft = true;
	public bool circleDownwards = true;
	public float parentShootInterval = 3.75f;
	public float droneShootInterval = 2.75f;

	public GameObject drone1;
	private GameObject drone1Instance;
	public GameObject drone2;
	private GameObject drone2Instance;
	public Transform drone1LaunchPoint;
	public Transform drone2LaunchPoint;
	private EnemyTripleCirculating parent;
	private EnemyTripleCirculating droneScript1;
	private EnemyTripleCirculating droneScript2;
	public GameObject laserWarmup;
	private bool launchedDrones;
	private float time;
	private float xCentrePos;
	private float yCentrePos;
	private float xNew;
	private float yNew;

	public bool isParent;
	private ShootBullets shootBullets;

	// Use this for initialization
	void Start () {

		if (initialLerpSpeed == 0) initialLerpSpeed = speed;

		if (isParent)
		{
			this.engageLocation = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
			if (waitForDeathMessage != string.Empty)
				Invoke("PostWaitForDeath", 0.5f);
		}
			
		// For drones this reads the launch point that LaunchDrones assigns after Instantiate,
		// since Start runs later; the orbit is anchored here.
		xCentrePos = engageLocation.x;
		yCentrePos = engageLocation.y;

		shootBullets = GetComponent<ShootBullets>();
	}
	
	protected override void FixedUpdate () {

		if (isParent)
			base.FixedUpdate();
		
		// move across screen until engaged
		if (enemyMode == EnemyMode.Inbound)
		{
			// Each step lerps by a fraction of the remaining gap, which slows the approach near
			// engageLocation; the 0.2-unit check allows for that.
			transform.position = Vector2.Lerp(transform.position, engageLocation, initialLerpSpeed * Time.deltaTime);
			if (!launchedDrones && isParent && Vector2.Distance(this.transform.position, engageLocation) < 0.2f)
			{
				launchedDrones = true;
				Invoke("EngageParent", 5f);
				LaunchDrones();
			}
		}

		if (enemyMode == EnemyMode.Engaged)
		{
			time += Time.deltaTime;
			// time only grows while Engaged, so each orbit starts at phase zero. For example, with
			// radius 4 and circleDownwards set, y is centre+4-4 = centre at phase 0 and centre-8
			// at phase pi, while x swings up to 4*1.85 = 7.4 to either side. The centre is
			// therefore the top of the ellipse, not its middle.
			xNew = xCentrePos + Mathf.Sin((time * speed)/ 1.5f) * radius * radiusXMultiplier * (rightToLeft ? -1 : 1);
			yNew = yCentrePos + Mathf.Cos((time * speed)/ 1.5f) * radius * radiusYmultiplier * (circleDownwards ? 1 : -1);
			yNew += circleDownwards ? -radius : radius;
			transform.position = new Vector2(xNew, yNew);
		}
	}

	void PostWaitForDeath()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
	}

	void EngageParent()
	{
		enemyMode = EnemyMode.Engaged;
		InvokeRepeating("ShootParent", 3f, parentShootInterval);
		InvokeRepeating("ShootChild", 5f, droneShootInterval);
	}

	void LaunchDrones()
	{
		if (isParent)
		{
			// Drone 1 starts 7 units above its launch point and drone 2 starts 7 units below, and
			// the two orbit in mirrored directions.
			Vector2 drone1Position = new Vector2(drone1LaunchPoint.position.x, drone1LaunchPoint.position.y + 7.0f);
			drone1Instance = Instantiate(drone1, drone1Position, Quaternion.identity) as GameObject;
			drone1Instance.transform.parent = transform;
			droneScript1 = drone1Instance.GetComponent<EnemyTripleCirculating>();
			droneScript1.parent = this;
			droneScript1.engageLocation = drone1LaunchPoint.position;
			droneScript1.rightToLeft = true;
			droneScript1.circleDownwards = true;

			Vector2 drone2Position = new Vector2(drone2LaunchPoint.position.x, drone2LaunchPoint.position.y - 7f);
			drone2Instance = Instantiate(drone2, drone2Position, Quaternion.identity) as GameObject;
			drone2Instance.transform.parent = transform;
			droneScript2 = drone2Instance.GetComponent<EnemyTripleCirculating>();
			droneScript2.parent = this;
			droneScript2.engageLocation = drone2LaunchPoint.position;
			droneScript2.rightToLeft = false;
			droneScript2.circleDownwards = false;
			Invoke("EngageDrones", 3f);
		}
	}

	void EngageDrones()
	{
		this.enemyMode = EnemyMode.Engaged;
		droneScript1.enemyMode = EnemyMode.Engaged;
		droneScript2.enemyMode = EnemyMode.Engaged;
	}
	
	void ShootParent()
	{
		shootBullets.Shoot(facingRight);
	}

	void ShootChild()
	{
		// Each tick fires from only one drone: 0 picks drone 1, and any other value picks drone 2.
		int rnd = Helper.GetZeroOrOne();
		if (rnd == 0)
			droneScript1.shootBullets.Shoot(false);
		else
			droneScript2.shootBullets.Shoot(false);
	}

	protected override void OnTriggerEnter2D(Collider2D col) 
	{
		switch (col.tag)
		{
			case "Bullet" :
				if (enemyMode != EnemyMode.Inbound)
				{
					if (isParent)
						this.HP -= Gun.bulletPower;
					else
						parent.HP -= Gun.bulletPower;
				}
				Destroy (col.transform.gameObject);
				ApplyDamage();
				break;
			
			case "Missile" :
				if (enemyMode != EnemyMode.Inbound)
				{
					if (isParent)
						this.HP -= Gun.missilePower;
					else
						parent.HP -= Gun.missilePower;
				}
				NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
				Destroy (col.transform.gameObject);
				ApplyDamage();
				break;
		}   
	}
}
