/*
 * Carries one enemy spawn request as public fields. The constructor sets only enemyType, and every
 * other field starts at the default written beside it. SpawnNotifier assigns every field when it
 * builds one, overriding these defaults.
 */
using UnityEngine;

public class SpawnParameters {

  /// <summary>
  /// There is no parameterless constructor, so every instance names its EnemyType.
  /// </summary>
  public SpawnParameters(Shooter.EnemyType inEnemyType) {
    enemyType = inEnemyType;
  } // SpawnParameters

  public GameObject[] enemy = null;
  public Shooter.EnemyType enemyType;
  public Shooter.SpawnPoint spawnPoint;
  public float spawnPointYOffset = 0.0F;
  public float spawnPointXOffset = 0.0F;
  public float speed;
  public int HP;
  /// <summary>
  /// Defaults to true, unlike SpawnNotifier's _flipOnSpawn, which defaults to false.
  /// </summary>
  public bool flipOnSpawn = true;
  public int numberToSpawn = 1;
  /// <summary>
  /// initialSpawnDelay and initialShootDelay both default to 0.001 rather than zero, matching
  /// SpawnNotifier's defaults.
  /// </summary>
  public float initialSpawnDelay = 0.001f;
  public float spawnInterval = 1.0F;
  public float sinAmplitude;
  public float sinFrequency;
  public bool invertOscillating = false;
  public float radius;
  public float radiusXMultiplier;
  public float radiusYMultiplier;
  public bool rightToLeft = true;
  public bool circleDownwards = true;
  public bool lookAt = false;
  public bool lookForward;
  public float angle;
  public bool instanciateAtAngle = false;
  public bool addRandomOffset = false;
  public float movementDelay;
  public float additionalYForce = 0.0f;
  public float additionalXForce = 0.0f;
  public float timeTillCirculate = 0.0f;
  public float secondAngle;
  public float initialLerpX = 0.0f;
  public float initialLerpY = 0.0f;
  public float secondLerpX = 0.0f;
  public float secondLerpY = 0.0f;
  public float initialLerpSpeed;
  public float leaveDelay = 0.0f;
  public float leaveSpeed = 0.0f;
  public int horizontalMovesCount = 0;
  public float horizontalMoveDistance = 0.0f;
  public float verticalMoveDistance = 0.0f;
  public float updateMoveTime = 0.0f;
  /// <summary>
  /// Starts as AfterNumberToSpawn; the three death-message strings below default to empty.
  /// </summary>
  public Shooter.SpawnStopType  spawnStopType = Shooter.SpawnStopType.AfterNumberToSpawn;
  public string spawnerDeathMessage = string.Empty;
  public string waitForDeathMessage = string.Empty;
  public string releaseDeathMessage = string.Empty;
  public float initialShootDelay = 0.001f;
  public float shootInterval;
  public int shootSequences;
  public float takeDamageAfterDistance;
  public bool isShooter = false;
  /// <summary>
  /// Defaults to true, while SpawnNotifier's copy defaults to false unless _isShooter forces it.
  /// </summary>
  public bool setBulletParameters = true;
  public Shooter.BulletPattern bulletPattern;
  public Shooter.ShootDirection shootDirection = Shooter.ShootDirection.Forward;
  public Rigidbody2D bullet = null;
  public int numberOfBulletsToFire = 1;
  public float bulletSpeed = 5.0f;
  public float timeBetweenBullets = 0.0f;
  public bool lookAtPlayer;
  public int numberOfWaves = 1;
  public float timeBetweenWaves = 0.5f;
  public float randomStartTime = 1.0f;
  public float randomEndTime = 10.0f;
} // SpawnParameters
