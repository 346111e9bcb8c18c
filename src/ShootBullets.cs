/*
 * Spawns enemy projectiles in one of several configurable patterns and reports when a firing
 * sequence ends. Shoot records the facing, then fires at once, schedules one delayed shot with
 * Invoke, or starts a coroutine that loops over waves and bullets. Each pattern picks an angle in
 * degrees, turns it into a force (mostly through Helper), instantiates the bullet prefab at
 * bulletLaunchPoint and pushes it with AddForce scaled by bulletSpeed. The rotation, forceVector,
 * launchRotation and facingRight fields are scratch state shared by Shoot and every pattern.
 * FireComplete is invoked when a pattern finishes, or straight away if the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shooter;

public class ShootBullets : MonoBehaviour
{
#region Properties
	public Shooter.BulletPattern bulletPattern;
	public Shooter.ShootDirection shootDirection;
	/// <summary>
	/// Angle in degrees around z for the bullet being fired; each pattern sets it before use.
	/// </summary>
	private float rotation;
	private Vector2 forceVector;
	public Rigidbody2D bullet;

	public int numberOfBulletsToFire = 1;
	public int bulletHP = 1;
	public float bulletSpeed = 5f;
	public float timeBetweenBullets;
	public int numberOfWaves = 1;
	public float timeBetweenWaves = 0.5f;
	public float randomStartTime = 1f;
	public float randomEndTime = 10f;
	public float angle;
	public float randomOffset;
	
	public bool lookAtPlayer;
	public bool isRocket;
	public float accumulatingSpeed;

	public Transform bulletLaunchPoint;
	public Shooter.BulletSpawnPointType bulletSpawnPointType;
	public Shooter.SpawnPoint cameraSpawnPoint = Shooter.SpawnPoint.Point_E;

	private bool facingRight = true;
	/// <summary>
	/// Spawn orientation of the bullet; most patterns change it only when lookAtPlayer is set, so
	/// otherwise the last value, identity at first, is reused.
	/// </summary>
	private Quaternion launchRotation = Quaternion.identity;
	public Shooter.SoundFXType soundFXType;
	public int soundFXCount = 1;
	public float soundFXInterval;
	public bool soundFXIndividual;

	/// <summary>
	/// Arc offsets in degrees read by ShootAngles through one shared index, so both arrays must
	/// keep the same length, with the left one mirroring the right.
	/// </summary>
	private int[] rightShootAngle = new int[] { -40, -30, -20, -10, 0, 10, 20, 30, 40 };
	private int[] leftShootAngle = new int[] { 40, 30, 20, 10, 0, -10, -20, -30, -40 };

	private GameObject _objPlayer;
	/// <summary>
	/// Finds the Player-tagged object on first use and again whenever the cache is null, which in
	/// Unity also covers a destroyed player.
	/// </summary>
	private GameObject objPlayer {
		get
		{
			if(_objPlayer == null) {
				objPlayer = GameObject.FindGameObjectWithTag("Player");
			}
			return _objPlayer;
		}
		set{_objPlayer = value;}
	}

	public delegate void FireSequenceComplete ();
	/// <summary>
	/// Raised when a Shoot sequence ends: at once when paused, otherwise when the pattern routine
	/// finishes, after any final wave wait.
	/// </summary>
	public FireSequenceComplete FireComplete;
#endregion

#region MonoBehaviour Methods
	// Use this for initialization
	void Start ()
	{
		// Swaps bulletLaunchPoint for the scene object whose name equals the enum value, e.g. one
		// named Point_E for the default.
		if( bulletSpawnPointType == Shooter.BulletSpawnPointType.AtCameraSpawnPoint ) {
			bulletLaunchPoint = GameObject.Find(cameraSpawnPoint.ToString()).transform;
		}
	}
#endregion
#region Custom Methods
	public void Shoot( bool isFacingRight )
	{
		// While paused nothing is fired, but listeners still get FireComplete so they are not left
		// waiting.
		if( GameManager.Instance.IsPaused ) {
			if( FireComplete != null ) {
				FireComplete();
			}
			return;
		}

		// Stored first because the delayed and coroutine patterns read it later, not at this call.
		facingRight = isFacingRight;

		switch ( bulletPattern ) {
			case Shooter.BulletPattern.SingleShot :
				FireSingleShot();
				break;
			case Shooter.BulletPattern.OnceRandom :
				// The delay is a random float between randomStartTime and randomEndTime, 1 to 10
				// seconds by default; Invoke resolves FireOnceRandom by name.
				Invoke("FireOnceRandom", UnityEngine.Random.Range(randomStartTime, randomEndTime));
				break;
			case Shooter.BulletPattern.Triple :
				StartCoroutine("ShootTripleShot");
				break;
			case Shooter.BulletPattern.TripleNarrow :
				StartCoroutine("ShootTripleNarrowShot");
				break;
			case Shooter.BulletPattern.Multiple :
				StartCoroutine("ShootMultiple");
				break;
			case Shooter.BulletPattern.Arc :
				StartCoroutine("ShootArc");
				break;
			case Shooter.BulletPattern.Circulating :
				StartCoroutine("ShootCirculating");
				break;
			case Shooter.BulletPattern.Grenade :
				StartCoroutine("ShootGrenade");
				break;
			case Shooter.BulletPattern.DivingMissile :
				StartCoroutine("ShootDivingMissiles");
				break;
		}

		// if this is not an individual play, then play the sound before we wait the timing threads
		if ( soundFXType != Shooter.SoundFXType.NONE && !soundFXIndividual ) {
			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
		}
	}

	private void FireSingleShot() {
		if ( shootDirection == Shooter.ShootDirection.LaunchDirection ) {
			// Launch direction is 0 degrees facing right and 180 facing left, with a fixed
			// horizontal force of 25 instead of one from Helper.
			rotation = facingRight ? 0 : 180;
			forceVector = facingRight ? new Vector2(25,0) : new Vector2(-25,0);
		}
		else if ( shootDirection == Shooter.ShootDirection.TowardsPlayer ) {
			rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
			forceVector = Helper.GetForceVectorFromRotation( rotation );
		}
		else if ( shootDirection == Shooter.ShootDirection.AtAngle ) {
			rotation = angle;
			// With angle 90 and randomOffset 15, the shot leaves somewhere between 75 and 105
			// degrees.
			if ( randomOffset > 0 ) {
				rotation = angle + UnityEngine.Random.Range(-randomOffset, randomOffset);
			}
			forceVector = Helper.GetForceVectorFromRotation( rotation );
		}
		else {
			// Any other direction setting fires along this object's own z rotation.
			rotation = transform.eulerAngles.z;
			forceVector = Helper.GetForceVectorFromRotation( rotation );
		}

		// Here the bullet always faces its flight angle, whatever lookAtPlayer says.
		launchRotation = Quaternion.Euler(0,0,rotation);
		Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate(bullet, bulletLaunchPoint.transform.position, launchRotation); 

		// EnemyBullet is fetched only when there is extra HP or rocket acceleration to set.
		if ( bulletHP > 1 || (isRocket && accumulatingSpeed > 0) ) {
			EnemyBullet enemyBullet = bulletInstance.GetComponent<EnemyBullet>();
			if ( bulletHP > 1 ) {
				enemyBullet.HP = bulletHP;
			}
			if ( isRocket ) {
				// The normalized vector has length 1, so the rocket's extra force has magnitude
				// accumulatingSpeed, e.g. 3.
				enemyBullet.accumulatingForce = forceVector.normalized * accumulatingSpeed;
			}
		}

		// For a launch-direction shot with the default speed 5, the impulse is 25 × 5 = 125 along
		// x.
		bulletInstance.AddForce(forceVector * bulletSpeed);

		if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}

	private void FireOnceRandom() {
		if ( shootDirection == Shooter.ShootDirection.LaunchDirection ) {
			rotation = facingRight ? 0 : 180;
			forceVector = facingRight ? new Vector2(25,0) : new Vector2(-25,0);
		}
		else {
			rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
			forceVector = Helper.GetForceVectorFromRotation( rotation );
		}


		if ( lookAtPlayer ) {
			launchRotation = Quaternion.Euler(new Vector3(0,0,rotation));
		}

		Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate(bullet, bulletLaunchPoint.transform.position, launchRotation); 
		
		// Unlike the other patterns, this one sets no rocket acceleration.
		if ( bulletHP > 1 ) {
			EnemyBullet enemyBullet = bulletInstance.gameObject.GetComponent<EnemyBullet>();
			enemyBullet.HP = bulletHP;
		}

		bulletInstance.AddForce(forceVector * bulletSpeed);

		if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}

	/// <summary>
	/// Fires numberOfWaves volleys of three bullets: the first tilted 10 degrees and raised 0.3,
	/// the second straight, the third tilted the other way and lowered 0.3; facing left, the angles
	/// are 170, 180 and -170.
	/// </summary>
	IEnumerator ShootTripleShot() {
		int waveCount = 0;
		while ( waveCount < numberOfWaves ) {
			int i = 0;
			while ( i < 3 ) {
				float yCoord;
				if ( i == 0 ) {
					if ( shootDirection == Shooter.ShootDirection.LaunchDirection )
						rotation = facingRight ? 10 : 170;
					else {
						rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
						// The offset's sign flips with facing, matching the launch-direction
						// angles above.
						rotation = facingRight ? rotation + 10 : rotation - 10;
					}
					
					yCoord = bulletLaunchPoint.transform.position.y + 0.3f;
				}
				else if ( i == 1 ) {
					if ( shootDirection == Shooter.ShootDirection.LaunchDirection )
						rotation = facingRight ? 0 : 180;
					else {
						rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
					}
					yCoord = bulletLaunchPoint.transform.position.y;
				}
				else {
					if ( shootDirection == Shooter.ShootDirection.LaunchDirection )
						rotation = facingRight ? -10 : -170;
					else {
						rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
						rotation = facingRight ? rotation - 10 : rotation + 10;
					}
					yCoord = bulletLaunchPoint.transform.position.y - 0.3f;
				}

				forceVector = Helper.GetForceVectorFromRotation( rotation );

				Vector2 launchPoint = new Vector2(bulletLaunchPoint.transform.position.x, yCoord);

				if ( lookAtPlayer ) {
					launchRotation = Quaternion.Euler(new Vector3(0,0,rotation));
				}

				Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate(bullet, launchPoint, launchRotation);
				
				if ( bulletHP > 1 || (isRocket && accumulatingSpeed > 0) ) {
					EnemyBullet enemyBullet = bulletInstance.GetComponent<EnemyBullet>();
					if ( bulletHP > 1 ) {
						enemyBullet.HP = bulletHP;
					}
					if ( isRocket ) {
						enemyBullet.accumulatingForce = forceVector.normalized * accumulatingSpeed;
					}
				}
				
				bulletInstance.AddForce(forceVector * bulletSpeed);
				
				++i;
			}

			// With individual sound, one notification is posted per volley, not per bullet.
			if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
				NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
			}

			// The wait also follows the last volley, so FireComplete arrives timeBetweenWaves
			// after it.
			yield return new WaitForSeconds( timeBetweenWaves );
			++waveCount;
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}

	/// <summary>
	/// Same volley shape as the triple shot, with a 5 degree spread instead of 10.
	/// </summary>
	IEnumerator ShootTripleNarrowShot() {
		int waveCount = 0;
		while ( waveCount < numberOfWaves ) {
			int i = 0;
			while ( i < 3 ) {
				float yCoord;
				if ( i == 0 ) {
					if ( shootDirection == Shooter.ShootDirection.LaunchDirection )
						rotation = facingRight ? 5 : 175;
					else {
						rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
						rotation = facingRight ? rotation + 5 : rotation - 5;
					}
					
					yCoord = bulletLaunchPoint.transform.position.y + 0.3f;
				}
				else if ( i == 1 ) {
					if ( shootDirection == Shooter.ShootDirection.LaunchDirection )
						rotation = facingRight ? 0 : 180;
					else {
						rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
					}
					yCoord = bulletLaunchPoint.transform.position.y;
				}
				else {
					if ( shootDirection == Shooter.ShootDirection.LaunchDirection )
						rotation = facingRight ? -5 : -175;
					else {
						rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
						rotation = facingRight ? rotation - 5 : rotation + 5;
					}
					yCoord = bulletLaunchPoint.transform.position.y - 0.3f;
				}
				
				forceVector = Helper.GetForceVectorFromRotation( rotation );
				
				Vector2 launchPoint = new Vector2(bulletLaunchPoint.transform.position.x, yCoord);
				
				if ( lookAtPlayer ) {
					launchRotation = Quaternion.Euler(new Vector3(0,0,rotation));
				}
				
				Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate(bullet, launchPoint, launchRotation);

				if ( bulletHP > 1 || (isRocket && accumulatingSpeed > 0) ) {
					EnemyBullet enemyBullet = bulletInstance.GetComponent<EnemyBullet>();
					if ( bulletHP > 1 ) {
						enemyBullet.HP = bulletHP;
					}
					if ( isRocket ) {
						enemyBullet.accumulatingForce = forceVector.normalized * accumulatingSpeed;
					}
				}
				
				bulletInstance.AddForce(forceVector * bulletSpeed);
				
				++i;
			}
			
			if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
				NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
			}
			
			yield return new WaitForSeconds( timeBetweenWaves );
			++waveCount;
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}
	
	/// <summary>
	/// Fires numberOfBulletsToFire bullets per wave one at a time, each jittered around the chosen
	/// base direction.
	/// </summary>
	IEnumerator ShootMultiple() {
		int waveCount = 0;
		while ( waveCount < numberOfWaves ) {
			int i = 0;
			while ( i < numberOfBulletsToFire ) {
				if ( shootDirection == Shooter.ShootDirection.LaunchDirection ) {
					rotation = facingRight ? 0 : 180;
				}
				else if ( shootDirection == Shooter.ShootDirection.TowardsPlayer ) {
					rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
				}
				else if ( shootDirection == Shooter.ShootDirection.AtAngle ) {
					rotation = angle;
				}
				else {
					rotation = transform.eulerAngles.z;
				}
				
				if ( facingRight ) {
					// The integer overload of Random.Range excludes its upper bound, so the jitter
					// is -25 to 24 degrees, subtracted when facing left to mirror it.
					rotation += UnityEngine.Random.Range( -25, 25 );
				}
				else {
					rotation -= UnityEngine.Random.Range( -25, 25 );
				}
				
				forceVector = Helper.GetForceVectorFromRotation( rotation );
				
				// Launch-direction bullets always face their jittered angle; other directions need
				// lookAtPlayer for that.
				if ( lookAtPlayer || shootDirection == Shooter.ShootDirection.LaunchDirection ) {
					launchRotation = Quaternion.Euler( new Vector3(0,0,rotation) );
				}
				
				Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate( bullet, bulletLaunchPoint.transform.position, launchRotation );

				if ( bulletHP > 1 || (isRocket && accumulatingSpeed > 0) ) {
					EnemyBullet enemyBullet = bulletInstance.GetComponent<EnemyBullet>();
					if ( bulletHP > 1 ) {
						enemyBullet.HP = bulletHP;
					}
					if ( isRocket ) {
						enemyBullet.accumulatingForce = forceVector.normalized * accumulatingSpeed;
					}
				}

				bulletInstance.AddForce(forceVector * bulletSpeed);

				if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
					NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
				}

				// With 3 bullets, 0.2 s apart, 2 waves and 0.5 s between waves, the sequence lasts
				// 2 × (3 × 0.2 + 0.5) = 2.2 s before FireComplete.
				yield return new WaitForSeconds( timeBetweenBullets );
				++i;
			}
			yield return new WaitForSeconds( timeBetweenWaves );
			++waveCount;
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}

	IEnumerator ShootArc() {

		// One enumerator serves all waves, so each wave continues the sweep where the last one
		// stopped.
		var shootAngle = ShootAngles();

		// The first wave fires all 9 offsets, indices 0 to 8; later waves fire 8, e.g. 7 back to
		// 0, then 1 up to 8, so the turning angle is never fired twice in a row.
		numberOfBulletsToFire = 9;
		int waveCount = 0;
		while ( waveCount < numberOfWaves ) {
			int i = 0;
			while ( i < numberOfBulletsToFire ) {
				shootAngle.MoveNext();

				if ( shootDirection == Shooter.ShootDirection.LaunchDirection ) {
					rotation = facingRight ? 0 : 180;
					rotation += shootAngle.Current;
					forceVector = Helper.GetForceVectorFromRotation( rotation );
				}
				else {
					rotation = Helper.GetAngle( bulletLaunchPoint.transform.position, objPlayer.transform.position );
					rotation += shootAngle.Current;
					forceVector = Helper.GetForceVectorFromRotation( rotation );
				}
				
				if ( lookAtPlayer ) {
					launchRotation = Quaternion.Euler(new Vector3(0,0,rotation));
				}
				
				Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate(bullet, bulletLaunchPoint.transform.position, launchRotation);

				if ( bulletHP > 1 || (isRocket && accumulatingSpeed > 0) ) {
					EnemyBullet enemyBullet = bulletInstance.GetComponent<EnemyBullet>();
					if ( bulletHP > 1 ) {
						enemyBullet.HP = bulletHP;
					}
					if ( isRocket ) {
						enemyBullet.accumulatingForce = forceVector.normalized * accumulatingSpeed;
					}
				}

				bulletInstance.AddForce(forceVector * bulletSpeed);

				yield return new WaitForSeconds( timeBetweenBullets );
				++i;
			}
			// The field itself is overwritten, so the inspector count has no effect on this
			// pattern and stays 8 afterwards.
			numberOfBulletsToFire = 8;

			if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
				NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
			}

			yield return new WaitForSeconds( timeBetweenWaves );
			++waveCount;
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}
	
	IEnumerator ShootCirculating() {
		int waveCount = 0;
		while ( waveCount < numberOfWaves ) {
			
			// Each wave restarts from straight ahead, 0 or 180 degrees.
			rotation = facingRight ? 0 : 180;
			
			int i = 0;
			while ( i < numberOfBulletsToFire ) {
				
				forceVector = Helper.GetForceVectorFromRotation( rotation );
				
				if ( lookAtPlayer ) {
					launchRotation = Quaternion.Euler(new Vector3(0,0,rotation));
				}
				
				Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate(bullet, bulletLaunchPoint.transform.position, launchRotation);

				if ( bulletHP > 1 || (isRocket && accumulatingSpeed > 0) ) {
					EnemyBullet enemyBullet = bulletInstance.GetComponent<EnemyBullet>();
					if ( bulletHP > 1 ) {
						enemyBullet.HP = bulletHP;
					}
					if ( isRocket ) {
						enemyBullet.accumulatingForce = forceVector.normalized * accumulatingSpeed;
					}
				}

				bulletInstance.AddForce(forceVector * bulletSpeed);
				
				// The angle grows by 10 degrees whatever the facing, so bullets sweep
				// counterclockwise and 36 of them make a full turn.
				rotation += 10;

				if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
					NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
				}
				
				yield return new WaitForSeconds( timeBetweenBullets );
				++i;
			}
			yield return new WaitForSeconds( timeBetweenWaves );
			++waveCount;
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}
	
	/// <summary>
	/// Lobs numberOfBulletsToFire grenades with random angle and strength; numberOfWaves is not
	/// used, and the local rotation leaves the shared field untouched.
	/// </summary>
	IEnumerator ShootGrenade() {
		int i = 0;
		while ( i < numberOfBulletsToFire ) {
			
			float rotation = facingRight ? 0 : 180;
			
			if ( facingRight ) {
				// Facing right the angle is -10 to 66 degrees; facing left it is 180 minus that,
				// 114 to 190.
				rotation += UnityEngine.Random.Range( -10, 67 );
			}
			else {
				rotation -= UnityEngine.Random.Range( -10, 67 );
			}
			
			float radian = rotation * Mathf.PI / 180;
			
			// The strength is an integer from 15 to 29; with bulletSpeed 5 and the 0.7 factor the
			// push is about 52.5 to 101.5.
			Vector2 bulletForce = new Vector2( Mathf.Cos( radian ), Mathf.Sin( radian )) * UnityEngine.Random.Range( 15, 30 );
			
			// The grenade spawns with whatever launchRotation an earlier pattern left.
			Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate( bullet, bulletLaunchPoint.transform.position, launchRotation );
			
			if ( bulletHP > 1 ) {
				EnemyBullet enemyBullet = bulletInstance.gameObject.GetComponent<EnemyBullet>();
				enemyBullet.HP = bulletHP;
			}

			bulletInstance.AddForce(bulletForce * bulletSpeed * 0.7f);
			
			yield return new WaitForSeconds( timeBetweenBullets );
			++i;
		}

		if( FireComplete != null ) {
			FireComplete();
		}
	}

	/// <summary>
	/// No force is applied here; the prefab must carry EnemyDivingMissile, which receives the
	/// angle, speed and acceleration and moves the missile itself.
	/// </summary>
	IEnumerator ShootDivingMissiles() {
		int waveCount = 0;
		while ( waveCount < numberOfWaves ) {
			int i = 0;
			while ( i < numberOfBulletsToFire ) {

				launchRotation = Quaternion.Euler(new Vector3( 0, 0, this.angle ));

				Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate( bullet, bulletLaunchPoint.transform.position, launchRotation );
			
				EnemyDivingMissile divingMissile = bulletInstance.GetComponent<EnemyDivingMissile>();
				if ( bulletHP > 1 ) {
					divingMissile.HP = bulletHP;
				}
				divingMissile.angle = this.angle;
				divingMissile.speed = this.bulletSpeed;
				divingMissile.accumulatingSpeed = this.accumulatingSpeed;


				if ( soundFXIndividual && soundFXType != Shooter.SoundFXType.NONE ) {
					NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(soundFXType, soundFXCount, soundFXInterval));
				}

				yield return new WaitForSeconds( timeBetweenBullets );
				++i;
			}

			yield return new WaitForSeconds( timeBetweenWaves );
			++waveCount;	
		}
	
		if( FireComplete != null ) {
			FireComplete();
		}
	}

	//do a triangle wave rotation (more or less)
	public IEnumerator<int> ShootAngles() {
		// Walks the arc arrays back and forth; facing right it yields -40, -30 … 40, then 30 …
		// -40, then -30 again, so each end appears once per pass.
		int direction = 1;
		int index = 0;
		while ( true ) {
			// facingRight is read at every step, so a facing change takes effect on the next
			// bullet.
			yield return facingRight ? rightShootAngle[index] : leftShootAngle[index];

			if ( index <= 0 )
				direction = 1;
			else if ( index >= rightShootAngle.Length - 1 )
				direction = -1;

			index += direction;
		}
	}
#endregion
}
