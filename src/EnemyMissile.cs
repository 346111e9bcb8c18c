using UnityEngine;

/// <summary>
///   Enemy missile that flies towards the player.
/// </summary>
public class EnemyMissile : EnemyBullet {

  /// <value>The game object pointing to the player.</value>
  private GameObject _objPlayer;

	/// <value>The rotation angle.</value>
	private float rotationAngle;

	/// <value>The speed.</value>
	public float speed = 5;

  /// <value>The delay in seconds after which this missile engages.</value>
  public float engageDelay = 0.3f;

  /// <value>The shoot direction.</value>
   public Shooter.ShootDirection shootDirection = Shooter.ShootDirection.TowardsPlayer;

  /// <value>The location where we lerp to before firing.</value>
	public Vector2 lerpLocation = Vector2.zero;

  /// <value>The speed at which we lerp to the lerp location.</value>
  public float lerpSpeed = 10;

	/// <value>The force vector.</value>
	private Vector2 forceVector = Vector2.zero;

  /// <value>Whether engage has been processed or not.</value>
  private bool engaged = false;

  /// <summary>
	/// Setups the missile movement.
	/// </summary>
  protected override void Start () {
    rigidBody2D = GetComponent<Rigidbody2D>();
		base.Start ();
    GetComponentInChildren<ParticleSystem>().enableEmission = false;
    Invoke("Engage", engageDelay);
    
    if (shootDirection == Shooter.ShootDirection.FourWay) {
		  forceVector = new Vector2(-1, 0);
		} else if (shootDirection == Shooter.ShootDirection.TowardsPlayer) {
      Vector2 adjustedPlayerPos = new Vector2(objPlayer.transform.position.x - 2f, objPlayer.transform.position.y);
      rotationAngle = Helper.GetAngle(lerpLocation != Vector2.zero ? lerpLocation : (Vector2)transform.position, adjustedPlayerPos);
		  forceVector = Helper.GetNormalizedForceVectorFromRotation(rotationAngle);
		}
	}

  void Engage() {
    rigidBody2D.velocity = Vector3.zero;
    GetComponentInChildren<ParticleSystem>().enableEmission = true;
    // Apply the force right upon undocking, so that it doesn't fall down.
    rigidBody2D.AddForce(forceVector * speed * 2);
    engaged = true;
  }

	/// <summary>
	/// The Physics manager ticks at 50 Hz, so all the physics calculations happen here.
	/// </summary>
	protected override void FixedUpdate () {
		if (!engaged && lerpLocation != Vector2.zero) {
      transform.position = Vector2.Lerp(transform.position, lerpLocation, Time.deltaTime * lerpSpeed);
			return;
		}
		
    if (rotationAngle != 0) {
			Quaternion newRotation = Quaternion.AngleAxis (rotationAngle, Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 10);
		}
		
		rigidBody2D.AddForce (forceVector * speed);
	}

  /// <value>The player.</value>
  private GameObject objPlayer {
    get {
      if (_objPlayer == null) {
        _objPlayer = GameObject.FindGameObjectWithTag("Player");
      }
      return _objPlayer;
    }
    set {
      _objPlayer = value;
    }
  }
}
