/*
 * Drives a chain of balls. The parent glides to an offset engage location and owns HP and
 * shooting. Each child starts a sideways sine wobble delayed by ballID × timeBetweenBalls and
 * passes damage it takes to the parent's HP. Children stay still until engaged.
 */
using UnityEngine;

public class EnemyOscillatingBalls : EnemyBase {
  public bool isParent;
  public int ballID;
  public float initialLerpX;
  public float initialLerpY;
  public float initialLerpSpeed;
  public float timeBetweenBalls = 0.25f;
  public float sinAmplitude = 1;
  public float sinFrequency = 1;
  public bool isShooter = true;
  private Vector3 engageLocation;
  private bool lerped;
  private float horizontalOffset;
  private float time;
  private bool engaged;
  private EnemyOscillatingBalls parent;
  
  private ShootBullets shootPoint1;
  private ShootBullets2 shootPoint2;
  private ShootBullets3 shootPoint3;
  private ShootBullets4 shootPoint4;
  
  private void Start () {
		if (!isParent) {
			// Set your offset time here based on your ball ID
			Invoke ("Engage", 0.001f + ballID * timeBetweenBalls);
			// A child needs an EnemyOscillatingBalls on its transform parent. That component
			// receives the HP changes.
			parent = transform.parent.GetComponent<EnemyOscillatingBalls>();
		} else {
			// A zero lerp speed falls back to speed.
			if (initialLerpSpeed == 0) {
				initialLerpSpeed = speed;
			}
			engageLocation = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);

      if (isShooter) {
				shootPoint1 = GetComponent<ShootBullets>();
        shootPoint2 = GetComponent<ShootBullets2>();
        shootPoint3 = GetComponent<ShootBullets3>();
        shootPoint4 = GetComponent<ShootBullets4>();
        // With these timers, Shoot1 fires at 2, 4, 6 s, Shoot2 at 3, 5, 7 s, Shoot3 at 4, 6.5, 9 s
        // and Shoot4 at 5, 7.5, 10 s. The methods are called by name.
        InvokeRepeating("Shoot1", 2, 2f);
        InvokeRepeating("Shoot2", 3, 2f);
        InvokeRepeating("Shoot3", 4, 2.5f);
        InvokeRepeating("Shoot4", 5, 2.5f);
			}
		}
	}
  
  void Shoot1() {
    shootPoint1.Shoot(facingRight);
  }
  
  void Shoot2() {
    shootPoint2.Shoot(facingRight);
  }
  
  void Shoot3() {
    shootPoint3.Shoot(facingRight);
  }
  
  void Shoot4() {
    shootPoint4.Shoot(facingRight);
  }

  protected override void FixedUpdate () {
    if (GameManager.Instance.IsPaused) {
      return;
    }
    
    // If this is the parent piece, then just lerp the transform towards
    if (isParent) {
			if (HP <= 0 && !dead) {
				Die ();
			}
			
			if (!lerped) {
				// Each step moves a fixed share of the remaining distance, so the glide slows as
				// it nears the target. For example, with speed 5 and a 0.02 s step it covers 10%
				// per step, and it stops once within 0.2 units.
				transform.position = Vector2.Lerp(transform.position, engageLocation, initialLerpSpeed * Time.deltaTime);
				
        if (Vector2.Distance(transform.position, engageLocation) < 0.2f) {
					lerped = true;
				}
				
				// This is posted on every step until lerped is set, not just once.
				if (waitForDeathMessage != string.Empty) {
					NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
				}
			}
			// The parent never oscillates.
			return;
		}
		
		if (!engaged) {
			return;
		}
		
    time += Time.deltaTime;

    // Uses the same remove-then-add offset as the vertical waves, here along x.
    transform.position -= horizontalOffset * Vector3.right;
    horizontalOffset = Mathf.Sin (time * sinFrequency * 2 * Mathf.PI) * sinAmplitude;
  	transform.position += horizontalOffset * Vector3.right;
	}

  void Engage() {
		engaged = true;
	}

  protected override void OnTriggerEnter2D(Collider2D col) {
		switch (col.tag) {
			case "Bullet":
			  // Damage goes to the parent's HP, while the child runs its own ApplyDamage.
			  parent.HP -= Gun.bulletPower;
			  Object.Destroy(col.transform.gameObject);
			  ApplyDamage();
        break;
      case "Missile":
			  parent.HP -= Gun.missilePower;
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
			  Object.Destroy(col.transform.gameObject);
			  ApplyDamage();
			  break;
		}
	}
}
