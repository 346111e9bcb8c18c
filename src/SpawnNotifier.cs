/*
 * Turns inspector settings into one enemy-spawn request. Start copies every underscore field into
 * a SpawnParameters. The first time a MainCameraTrigger-tagged collider enters, the object posts
 * that snapshot through NotificationCenter under a name built from its SpawnPoint and then
 * destroys itself, so each notifier fires at most once.
 */
using UnityEngine;

public class SpawnNotifier : MonoBehaviour {

  /// <summary>
  /// Each underscore field mirrors the SpawnParameters field of the same name without the
  /// underscore. A new setting needs the field here, the field there and a copy line in
  /// getSpawnParameters.
  /// </summary>
  public int _numberToSpawn = 1;
  public float _initialSpawnDelay = 0.001f;
  public float _spawnInterval = 1.0f;
  public GameObject[] _enemy = null;
  public Shooter.EnemyType _enemyType;
  public Shooter.SpawnPoint _spawnPoint;
  public float _spawnPointXOffset = 0.0F;
  public float _spawnPointYOffset = 0.0F;
  public float _speed;
  public int _HP;
  /// <summary>
  /// Defaults to false, although SpawnParameters defaults flipOnSpawn to true; the copy always
  /// assigns it, so notifier requests carry false unless this is ticked.
  /// </summary>
  public bool _flipOnSpawn = false;
  public float _sinAmplitude;
  public float _sinFrequency;
  public bool _invertOscillating = false;
  public float _radius;
  public float _radiusXMultiplier;
  public float _radiusYMultiplier;
  public bool _rightToLeft = true;
  public bool _circleDownwards = true;
  public bool _lookAt = false;
  public bool _lookForward;
  public float _angle;
  public bool _instanciateAtAngle = false;
  public bool _addRandomOffset = false;
  public float _movementDelay;
  public float _additionalYForce = 0.0f;
  public float _additionalXForce = 0.0f;
  public float _timeTillCirculate = 0.0f;
  public float _secondAngle;
  public float _initialLerpX = 0.0f;
  public float _initialLerpY = 0.0f;
  public float _secondLerpX = 0.0f;
  public float _secondLerpY = 0.0f;
  public float _initialLerpSpeed;
  public float _leaveDelay = 0.0f;
  public float _leaveSpeed = 0.0f;
  public int _horizontalMovesCount = 0;
  public float _horizontalMoveDistance = 0.0f;
  public float _verticalMoveDistance = 0.0f;
  public float _updateMoveTime = 0.0f;
  public Shooter.SpawnStopType  _spawnStopType = Shooter.SpawnStopType.AfterNumberToSpawn;
  public string _spawnerDeathMessage = string.Empty;
  public string _waitForDeathMessage = string.Empty;
  public string _releaseDeathMessage = string.Empty;
  public float _initialShootDelay = 0.001f;
  public float _shootInterval;
  public int _shootSequences;
  public float _takeDamageAfterDistance;
  public bool _isShooter = false;
  /// <summary>
  /// Ignored when _isShooter is set, because getSpawnParameters forces it to true; otherwise its
  /// false default replaces the true default of SpawnParameters.
  /// </summary>
  public bool _setBulletParameters = false;
  public Shooter.BulletPattern _bulletPattern;
  public Shooter.ShootDirection _shootDirection = Shooter.ShootDirection.Forward;
  public Rigidbody2D _bullet = null;
  public int _numberOfBulletsToFire = 1;
  public float _bulletSpeed = 5.0f;
  public float _timeBetweenBullets = 0.0f;
  public bool _lookAtPlayer;
  public int _numberOfWaves = 1;
  public float _timeBetweenWaves = 0.5f;
  public float _randomStartTime = 1.0f;
  public float _randomEndTime = 10.0f;

  /// <summary>
  /// Guards against a second post: Destroy takes effect only at the end of the frame, so another
  /// trigger entry can still arrive before the object is gone.
  /// </summary>
  private bool notified;
  /// <summary>
  /// Built once in Start, so changes to the underscore fields after that are not reflected in what
  /// gets posted.
  /// </summary>
  private SpawnParameters spawnParameters;

  void Start() {
    spawnParameters = this.getSpawnParameters();
  }

  void OnTriggerEnter2D(Collider2D col) {
    if (!notified && col.tag == "MainCameraTrigger") {
      notified = true;
      // string.Format renders the enum by its member name, so Point_NE posts
      // "SpawnEnemy_Point_NE"; the snapshot travels as the notification's data.
      NotificationCenter.DefaultCenter().PostNotification(this, 
          string.Format("SpawnEnemy_{0}", _spawnPoint), spawnParameters);
      Destroy(this.gameObject);
      return;       
    } 
  } // OnTriggerEnter2D

  /// <summary>
  /// Copies all fields one by one into a new SpawnParameters, with enemyType passed to the
  /// constructor. Value fields are copied, but _enemy is an array and _bullet a component, so the
  /// posted object shares those references with this component.
  /// </summary>
  private SpawnParameters getSpawnParameters() {

    SpawnParameters spawnParameters = new SpawnParameters(this._enemyType);
    spawnParameters.enemy = this._enemy;
    spawnParameters.spawnPoint = this._spawnPoint;
    spawnParameters.spawnPointXOffset = this._spawnPointXOffset;
    spawnParameters.spawnPointYOffset = this._spawnPointYOffset;
    spawnParameters.speed = this._speed;
    spawnParameters.HP = this._HP;
    spawnParameters.flipOnSpawn = this._flipOnSpawn;
    spawnParameters.numberToSpawn = this._numberToSpawn;
    spawnParameters.initialSpawnDelay = this._initialSpawnDelay;
    spawnParameters.spawnInterval = this._spawnInterval;
    spawnParameters.sinAmplitude = this._sinAmplitude;
    spawnParameters.sinFrequency = this._sinFrequency;
    spawnParameters.invertOscillating = this._invertOscillating;
    spawnParameters.radius = this._radius;
    spawnParameters.radiusXMultiplier = this._radiusXMultiplier;
    spawnParameters.radiusYMultiplier = this._radiusYMultiplier;
    spawnParameters.additionalXForce = this._additionalXForce;
    spawnParameters.additionalYForce = this._additionalYForce;
    spawnParameters.lookAt = this._lookAt;
    spawnParameters.lookForward = this._lookForward;
    spawnParameters.angle = this._angle;
    spawnParameters.instanciateAtAngle = this._instanciateAtAngle;
    spawnParameters.addRandomOffset = this._addRandomOffset;
    spawnParameters.movementDelay = this._movementDelay;
    spawnParameters.timeTillCirculate = this._timeTillCirculate;
    spawnParameters.rightToLeft = this._rightToLeft;
    spawnParameters.circleDownwards = this._circleDownwards;
    spawnParameters.secondAngle = this._secondAngle;
    spawnParameters.initialLerpX = this._initialLerpX;
    spawnParameters.initialLerpY = this._initialLerpY;
    spawnParameters.secondLerpX = this._secondLerpX;
    spawnParameters.secondLerpY = this._secondLerpY;
    spawnParameters.initialLerpSpeed = this._initialLerpSpeed;
    spawnParameters.leaveDelay = this._leaveDelay;
    spawnParameters.leaveSpeed = this._leaveSpeed;
    spawnParameters.horizontalMovesCount = this._horizontalMovesCount;
    spawnParameters.horizontalMoveDistance = this._horizontalMoveDistance;
    spawnParameters.verticalMoveDistance = this._verticalMoveDistance;
    spawnParameters.updateMoveTime = this._updateMoveTime;
    spawnParameters.spawnStopType = this._spawnStopType;
    spawnParameters.spawnerDeathMessage = this._spawnerDeathMessage;
    spawnParameters.waitForDeathMessage = this._waitForDeathMessage;
    spawnParameters.releaseDeathMessage = this._releaseDeathMessage;
    spawnParameters.initialShootDelay = this._initialShootDelay;
    spawnParameters.shootInterval = this._shootInterval;
    spawnParameters.shootSequences = this._shootSequences;
    spawnParameters.takeDamageAfterDistance = this._takeDamageAfterDistance;
    spawnParameters.isShooter = this._isShooter;
    // Writes back into this component's own field, so after Start the inspector shows
    // _setBulletParameters ticked for any shooter.
    if (this._isShooter) { 
      this._setBulletParameters = true;
    }
    spawnParameters.setBulletParameters = this._setBulletParameters;
    spawnParameters.bulletPattern = this._bulletPattern;
    spawnParameters.shootDirection = this._shootDirection;
    spawnParameters.bullet = this._bullet;
    spawnParameters.numberOfBulletsToFire = this._numberOfBulletsToFire;
    spawnParameters.bulletSpeed = this._bulletSpeed;
    spawnParameters.timeBetweenBullets = this._timeBetweenBullets;
    spawnParameters.lookAtPlayer = this._lookAtPlayer;
    spawnParameters.numberOfWaves = this._numberOfWaves;
    spawnParameters.timeBetweenWaves = this._timeBetweenWaves;
    spawnParameters.randomStartTime = this._randomStartTime;
    spawnParameters.randomEndTime = this._randomEndTime;

    return spawnParameters;
  } // getSpawnParameters
} // SpawnNotifier
