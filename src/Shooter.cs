/*
 * Declares the Shooter namespace's shared enums for weapons, explosions, spawn points, sound
 * effects, enemy behaviour, bullets and spawn stopping.
 */
using UnityEngine;

namespace Shooter {

  /// <summary>
  /// Here and in the enums below, members take implicit values from their position. Inserting a
  /// member renumbers everything after it, which shifts any enum values Unity has stored as
  /// integers in scenes and prefabs.
  /// </summary>
  public enum Weapon {
    PulseRifle,
    MagmaGun,
    Volter,
    AirBlade,
    PlasmaRifle,
    Laser
  };

  public enum  Explosion {
    Small,
    Medium,
    Large,
    Missile,
    Boss,
    BlueSmall,
    BlueMedium,
    BlueLarge,
    GreenMedium,
    Large3,
    OrangeMedium,
    OrangeLarge,
    Vertical
  };

  /// <summary>
  /// SpawnNotifier formats a SpawnPoint into the notification name: Point_NE gives
  /// "SpawnEnemy_Point_NE". Renaming a member therefore changes the name listeners must subscribe
  /// to.
  /// </summary>
  public enum SpawnPoint {
    Point_N,
    Point_NNNE,
    Point_NNE,
    Point_NENNE,
    Point_NE,
    Point_NEENE,
    Point_ENE,
    Point_EENE,
    Point_E,
    Point_EESE,
    Point_ESE,
    Point_SEESE,
    Point_SE,
    Point_SESSE,
    Point_SSE,
    Point_SSSE,
    Point_S,
    Point_SSW,
    Point_SW,
    Point_WSW,
    Point_W,
    Point_WNW,
    Point_NW,
    Point_NNW
  };

  /// <summary>
  /// NONE is value 0, the default of an unassigned SoundFXType field.
  /// </summary>
  public enum SoundFXType {
    NONE,
    GunSingle,
    GunSingle1,
    GunSingle2,
    GunSingle3,
    GunMultiple,
    GunMultiple1,
    GunMultiple2,
    GunMultiple3,
    BlasterLight,
    BlasterLight1,
    BlasterLight2,
    BlasterLight3,
    BlasterHeavy,
    BlasterHeavy1,
    BlasterHeavy2,
    BlasterHeavy3,
    BlasterMultiple3,
    BlasterMultiple6,
    Rocket,
    EnergyBeam,
    LazerWarmup,
    BlasterLight4,
    BlasterLight5,
    BlasterLight6,
    Nuke,
    ButtonPress,
    WeaponLoad
  };

  public enum EnemyType {

    Default,
    OneDirection,
    LerpOneDirection,
    EnemyLerpZOneDir,
    LerpShootOneDir,
    LerpJagOneDir,
    Asteroid,
    Oscillating,
    OneDirCirculating,
    Boss,
    LerpOscillating,
    OscillatingBalls,
    EnemyLerpEOneDir,
    EnemySnake,
    EnemySplineGeneric,
    BackGroundEffect,
    EnemyInvader,
    CirculatingOrb,
    TripleCirculating,
    EnemyDroner,
    EnemyBeamDroid,
    GenericObject,
    Volcano,
    SplinedSnake
  };

  public enum EnemyMode {
    /// <summary>
    /// Engaging, WaitingToLerp, InStartPosition and Inbound are aliases of Starting (0). They
    /// compare equal, so a switch cannot give them separate cases; Engaged is 1.
    /// </summary>
    Starting, Engaging = Starting, WaitingToLerp = Starting, InStartPosition = Starting, Inbound = Starting,
    Engaged,
    Shooting,
    ZMotion,
    Leaving,
    Dieing
  };

  public enum DamageSpriteSize {
    Small,
    Medium,
    Large,
    Player
  };

  public enum BulletSpawnPointType {
    AtTransformPosition,
    AtCameraSpawnPoint
  };

  public enum BulletPattern {
    Default,
    SingleShot,
    OnceRandom,
    Triple,
    Multiple, 
    Arc,
    Circulating,
    Grenade,
    NonShooter,
    DivingMissile,
    TripleNarrow
  };

  public enum ShootDirection {
    Forward,
    TowardsPlayer,
    LaunchDirection,
    /// <summary>
    /// Straight equals FourWay (4) and Angled equals TowardsPlayer (1), so each pair is a single
    /// value.
    /// </summary>
    AtAngle, FourWay, Straight = FourWay, Angled = TowardsPlayer
  };

  public enum BonusGunType {
    Straight,
    Circulating
  };

  public enum SpawnStopType {
    AfterNumberToSpawn,
    ByDeathMessage
  }
} // Shooter
