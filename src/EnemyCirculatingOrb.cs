/*
 * Runs a boss made of one parent object and two orbiting child orbs, all using this class and told
 * apart by isParent. The parent plays a laser warmup and sound at start, spawns both orbs 1.2
 * seconds later, and 2 seconds after that switches itself and both orbs to Engaged and starts four
 * staggered firing timers. Each orb then traces an ellipse around its own spawn point, while the
 * parent raises the orbs' speed each physics step. Hits on an orb come off the parent's HP, so the
 * parent holds the shared health.
 */
using UnityEngine;

public class EnemyCirculatingOrb : EnemyBase
{
	public GameObject orb1;
	private GameObject orb1Instance;
	public GameObject orb2;
	private GameObject orb2Instance;
	public Transform orb1LaunchPoint;
	public Transform orb2LaunchPoint;
	public GameObject laserWarmup;
	/// <summary>
	/// Set only by Engage, on the orbs it spawns; hits use it to route damage to the parent.
	/// </summary>
	private EnemyCirculatingOrb parent;
	private EnemyCirculatingOrb enemyCirculatingOrb1;
	private EnemyCirculatingOrb enemyCirculatingOrb2;
	public Shooter.EnemyMode enemyMode;
	/// <summary>
	/// Speed given to the orbs, starting at 0.5 and raised by 0.001 each parent physics step until
	/// it passes speed; at speed 1 that takes about 500 steps.
	/// </summary>
	private float actualSpeed = 0.5f;
	private float time;
	private float xCentrePos;
	private float yCentrePos;
	private float xNew;
	private float yNew;
	public float sinAmplitude = 1f;
	public float sinFrequency = 1f;
	public float radius = 4f;
	public float radiusXMultiplier = 1.85f;
	public float radiusYmultiplier = 1f;
	public bool rightToLeft = true;
	public bool circleDownwards = true;
	public bool isParent;
	private ShootBullets shootPoint1;
	private ShootBullets2 shootPoint2;
	private ShootBullets3 shootPoint3;
	private ShootBullets4 shootPoint4;
	public int noOfShooters = 4;

	void Start ()
	{
		// Each instance records where it spawned; for an orb this is the anchor its ellipse is
		// built around.
		xCentrePos = transform.position.x;
		yCentrePos = transform.position.y;

		// Only the parent sets up the encounter; an orb does nothing more here.
		if (isParent) {
			Object.Instantiate(laserWarmup, orb1LaunchPoint.position, Quaternion.identity);
			Object.Instantiate(laserWarmup, orb2LaunchPoint.position, Quaternion.identity);
			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
			Invoke("Engage", 1.2f);

			if (waitForDeathMessage != string.Empty) {
				Invoke("PostWaitForDeath", 0.5f);
			}

			shootPoint1 = GetComponent<ShootBullets>();
			shootPoint2 = GetComponent<ShootBullets2>();
			shootPoint3 = GetComponent<ShootBullets3>();
			shootPoint4 = GetComponent<ShootBullets4>();
		}
	}

	private void Engage ()
	{
		orb1Instance = Instantiate(orb1, orb1LaunchPoint.position, Quaternion.identity) as GameObject;
		// The orbs are parented to this object, but FixedUpdate writes their world position
		// directly from a fixed world centre, so the parent's own movement does not carry the
		// ellipse.
		orb1Instance.transform.parent = transform;
		enemyCirculatingOrb1 = orb1Instance.GetComponent<EnemyCirculatingOrb>();
		enemyCirculatingOrb1.parent = this;
		// The two orbs get opposite horizontal and vertical senses, so they sweep mirrored
		// ellipses, one centred below its spawn point and one above.
		enemyCirculatingOrb1.rightToLeft = true;
		enemyCirculatingOrb1.circleDownwards = true;

		orb2Instance = Instantiate(orb2, orb2LaunchPoint.position, Quaternion.identity) as GameObject;
		orb2Instance.transform.parent = transform;
		enemyCirculatingOrb2 = orb2Instance.GetComponent<EnemyCirculatingOrb>();
		enemyCirculatingOrb2.parent = this;
		enemyCirculatingOrb2.rightToLeft = false;
		enemyCirculatingOrb2.circleDownwards = false;

		// The orbs stay still until this fires, because FixedUpdate returns early while the mode
		// is Starting.
		Invoke("SetModeToEngaged", 2f);
	}

	private void SetModeToEngaged ()
	{
		enemyMode = Shooter.EnemyMode.Engaged;
		enemyCirculatingOrb1.enemyMode = Shooter.EnemyMode.Engaged;
		enemyCirculatingOrb2.enemyMode = Shooter.EnemyMode.Engaged;
		// Shooters 1 and 2 start after 2 and 3 seconds and repeat every 2 seconds; shooters 3 and
		// 4 start after 4 and 5 seconds and repeat every 2.5, and only when noOfShooters is above
		// 2.
		InvokeRepeating("Shoot1", 2f, 2f);
		InvokeRepeating("Shoot2", 3f, 2f);

		if (noOfShooters > 2) {
			InvokeRepeating("Shoot3", 4f, 2.5f);
			InvokeRepeating("Shoot4", 5f, 2.5f);
		}
	}

	private void PostWaitForDeath ()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
	}
	
	protected override void FixedUpdate ()
	{
		if (GameManager.Instance.IsPaused) {
			return;
		}

		if (enemyMode == Shooter.EnemyMode.Starting) {
			return;
		}

		if (isParent) {
			base.FixedUpdate();

			// The ramp stops once actualSpeed is above the parent's speed, leaving it at most
			// 0.001 over; both orbs receive the same value.
			if (actualSpeed <= speed) {
				actualSpeed += 0.001f;
				enemyCirculatingOrb1.speed =
					enemyCirculatingOrb2.speed = actualSpeed;
			}
		}

		if (!isParent) {
			// time only advances once the orb is Engaged, so at engagement the angle is 0: sin
			// gives 0 and cos gives 1, and with radiusYmultiplier 1 the orb sits exactly on its
			// spawn point (y = centre + radius - radius).
			time += Time.deltaTime;
			xNew = xCentrePos + Mathf.Sin(time * speed / 1.5f) * radius * radiusXMultiplier * (rightToLeft ? -1 : 1);
			
			// With the defaults radius 4 and multipliers 1.85 and 1, the path reaches 7.4 units to
			// each side and 4 units up and down from a centre 4 units below the spawn point for a
			// downward orb; one lap takes 3π/speed seconds.
			yNew = yCentrePos + Mathf.Cos(time * speed / 1.5f) * radius * radiusYmultiplier * (circleDownwards ? 1 : -1);
			yNew += circleDownwards ? -radius : radius;
			
			transform.position = new Vector2(xNew, yNew);
		}
	}

	protected override void OnTriggerEnter2D (Collider2D col)
	{
		switch (col.tag) {
			case "Bullet":
				// Damage comes off the parent's HP, not the orb's, and only once the parent has
				// left Starting; the bullet is destroyed and ApplyDamage runs either way.
				if (parent.enemyMode != Shooter.EnemyMode.Starting) {
					parent.HP -= Gun.bulletPower;
				}
				
				Destroy(col.transform.gameObject);
				ApplyDamage();
				break;
			case "Missile":
				if (parent.enemyMode != Shooter.EnemyMode.Starting) {
					parent.HP -= Gun.missilePower;
				}
				
				NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
				Destroy(col.transform.gameObject);
				ApplyDamage();
				break;
		}
	}
	
	protected override void Die ()
	{
		// Destroy takes effect at the end of the frame, so the orb positions read below are still
		// valid; the orbs are children and are destroyed with this object.
		dead = true;
		NotificationCenter.DefaultCenter().PostNotification(this, "SpawnCoins", coinsCount);
		Destroy(gameObject);
		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosionAtLocation", new LocationExplosion(orb1Instance.transform.position, explosion));
		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosionAtLocation", new LocationExplosion(orb2Instance.transform.position, explosion));
		NotificationCenter.DefaultCenter().PostNotification(this, "AdjustScore", playerPoints);

		if (releaseDeathMessage != string.Empty) {
			NotificationCenter.DefaultCenter().PostNotification(this, "ReleaseDeathMessage", releaseDeathMessage);
		}
	}

	private void Shoot1 ()
	{
		shootPoint1.Shoot(facingRight);
	}
	
	private void Shoot2 ()
	{
		shootPoint2.Shoot(facingRight);
	}
	
	private void Shoot3 ()
	{
		shootPoint3.Shoot(facingRight);
	}
	
	private void Shoot4 ()
	{
		shootPoint4.Shoot(facingRight);
	}
}
