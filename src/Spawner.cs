/*
 * Spawns enemy prefabs on a timer in response to notifications, then configures each new instance
 * from a shared SpawnParameters object. Start registers the component with NotificationCenter
 * under a name built from its GameObject name, and also under ReleaseDeathMessage. A spawn
 * notification reaches one of the SpawnEnemy_Point_ handlers, and each of them forwards to
 * ProcessSpawnEnemy. ProcessSpawnEnemy stores the parameters in sp and schedules SpawnOnce
 * repeatedly through InvokeRepeating. Each SpawnOnce tick creates one prefab, copies the set
 * parameters onto the component that matches sp.enemyType, and cancels the schedule once a count
 * limit is reached. A matching ReleaseDeathMessage notification also cancels the schedule.
 */
using UnityEngine;
using Shooter;
using System.Collections.Generic;
using System;

/// <summary>
/// Each instance listens under its own GameObject name and holds one parameter set at a time, so
/// the fields below always describe the most recent spawn notification it received.
/// </summary>
public class Spawner : MonoBehaviour
{
    /// <summary>
    /// Written by ProcessSpawnEnemy and read on every SpawnOnce tick. SpawnOnce is only scheduled
    /// after this field has been assigned, so it is never read while still unset.
    /// </summary>
    private SpawnParameters sp;

    /// <summary>
    /// Counts the instances created since the last spawn notification, or since the count limit was
    /// last reached. It is reset to 0 in both cases and compared with sp.numberToSpawn at the end
    /// of SpawnOnce.
    /// </summary>
    private int currentSpawns;
    /// <summary>
    /// Scratch value recomputed at the start of every SpawnOnce call. No other method reads it
    /// between calls.
    /// </summary>
    private Quaternion initialRotation;
    /// <summary>
    /// Scratch value recomputed on every SpawnOnce call. Depending on the offsets and the enemy
    /// type, it either keeps the spawner's own z or has z forced to 10 or 0.
    /// </summary>
    private Vector3 spawnPosition;
    /// <summary>
    /// Holds the death messages that can stop this spawner. ProcessSpawnEnemy appends one per
    /// ByDeathMessage notification, duplicates included, and ReleaseDeathMessage removes every copy
    /// of a matching message at once.
    /// </summary>
    private List<string> _deathMessages = new List<string>();
    
    /// <summary>
    /// Registers for notifications only; spawning does not begin until a spawn notification arrives
    /// with its parameters.
    /// </summary>
    void Start()
    {
        // The notification name depends on the GameObject name. For example, an object named
        // Point_N registers for SpawnEnemy_Point_N, which matches a handler in the region below.
        // An object whose name has no matching handler registers for a notification that this
        // class has no method for.
        NotificationCenter.DefaultCenter().AddObserver(this, string.Format("SpawnEnemy_{0}", transform.name));
        // Shared by every spawner. ReleaseDeathMessage only reacts when the message text is one
        // this spawner has stored.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReleaseDeathMessage");
    }


    #region Notification Listeners

    /// <summary>
    /// Every handler in this region does exactly the same thing and differs only in its name. This
    /// gives each spawn point name its own method, and all of them pass the notification unchanged
    /// to ProcessSpawnEnemy.
    /// </summary>
    void SpawnEnemy_Point_N(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NNNE(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NNE(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NENNE(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NE(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NEENE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_ENE(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_EENE(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_E(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_EESE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_ESE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SEESE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SESSE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SSE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SSSE(Notification note)
    {
       ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_S(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SSW(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_SW(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_WSW(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_W(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_WNW(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NW(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    void SpawnEnemy_Point_NNW(Notification note)
    {
        ProcessSpawnEnemy(note);
    }
    #endregion

    /// <summary>
    /// Starts, or restarts, the timed spawning for one notification. The parameters it stores are
    /// used by every later SpawnOnce tick until another notification replaces them.
    /// </summary>
    void ProcessSpawnEnemy(Notification note)
    {
        // The cast throws if note.data holds another type. Because sp is a single field, a later
        // notification replaces the parameters even for a schedule that is already running.
        sp = (SpawnParameters)note.data;
        // Restarts the count limit for the new parameter set, so spawns from an earlier
        // notification do not count toward sp.numberToSpawn.
        currentSpawns = 0;

        // The message is only recorded here. Nothing is cancelled until a ReleaseDeathMessage
        // notification carrying the same text arrives.
        if (sp.spawnStopType == SpawnStopType.ByDeathMessage)
            _deathMessages.Add(sp.spawnerDeathMessage);

        // For example, an initial delay of 2 and an interval of 0.5 spawn at 2, 2.5, 3 seconds and
        // so on after this call. Earlier schedules are not cancelled here, so each notification
        // adds another repeating SpawnOnce, and every one of them reads the current sp.
        InvokeRepeating("SpawnOnce", sp.initialSpawnDelay, sp.spawnInterval);
    }

    
    /// <summary>
    /// Runs once per scheduled tick. It builds the rotation and position, instantiates a random
    /// prefab from sp.enemy, overrides fields on the enemy component chosen by sp.enemyType,
    /// optionally configures bullets, and then checks the count limit.
    /// </summary>
    void SpawnOnce()
    {
        // A paused tick returns before any counter changes. Ticks that fall during a pause
        // therefore neither create an enemy nor count toward numberToSpawn; they are simply lost,
        // not deferred.
        if (GameManager.Instance.IsPaused)
            return;

        // Incremented before the prefab is created, so the global count includes this spawn even
        // if a later step in this method throws.
        LevelManager.enemiesSpawned++;

        // The rotation is about the z axis only. For example, an angle of 90 turns the prefab a
        // quarter turn.
        if (sp.instanciateAtAngle)
        {
            initialRotation = Quaternion.Euler(0f, 0f, sp.angle);
        }
        else
        {
            // Without instanciateAtAngle, the prefab is created unrotated even when sp.angle is
            // set. Some enemy types still receive sp.angle through their component in the switch
            // below.
            initialRotation = Quaternion.identity;
        }

        // With both offsets at zero, the spawner's own position is used unchanged, including its
        // z.
        if (sp.spawnPointXOffset == 0f && sp.spawnPointYOffset == 0f)
        {
            spawnPosition = transform.position;
        }
        else
        {
            // Any non-zero offset fixes z at 10. For example, a spawner at (3, 5, 0) with offsets
            // (1, -2) spawns at (4, 3, 10).
            spawnPosition = new Vector3(transform.position.x + sp.spawnPointXOffset, transform.position.y + sp.spawnPointYOffset, 10f);
        }

        // BackGroundEffect reuses initialLerpX and initialLerpY as random jitter ranges rather
        // than as lerp targets.
        if (sp.enemyType == EnemyType.BackGroundEffect)
        {
            // Assigning a Vector2 to the Vector3 field sets z to 0, which discards the z chosen
            // above. With initialLerpX of 2, x shifts by a value between -2 and 2, and float
            // Random.Range can return either end.
            spawnPosition = new Vector2(spawnPosition.x + UnityEngine.Random.Range(-sp.initialLerpX,sp.initialLerpX), spawnPosition.y + UnityEngine.Random.Range(-sp.initialLerpY,sp.initialLerpY));
        }

        // The integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1.
        // With an empty sp.enemy array the index is 0 and the indexing throws.
        GameObject enem = (GameObject)Instantiate(sp.enemy[UnityEngine.Random.Range(0,sp.enemy.Length)],
                                                  spawnPosition,
                                                  initialRotation);

        // Counted as soon as the instance exists, before it is configured, and compared with
        // numberToSpawn at the end of this method.
        currentSpawns++;

        // Most cases follow the same rule: a zero, non-positive or empty-string parameter leaves
        // the prefab's own value in place, and only set values are copied. Booleans such as
        // lookForward are copied as they are, except where a case tests them first.
        switch (sp.enemyType)
        {
            case EnemyType.OneDirection:
                EnemyOneDirection enemyOneDirection = enem.GetComponent<EnemyOneDirection>();
                // The log line does not return, so a missing component still reaches the
                // assignments below, which then dereference null.
                if (enemyOneDirection == null) Debug.Log("Spawner error: enemyOneDirection is null check enemy type assignment in Spawner");

                // Copied unconditionally, so a false here overrides a true set on the prefab.
                enemyOneDirection.lookAt = sp.lookAt;
                enemyOneDirection.lookForward = sp.lookForward;

                // Only a non-zero angle is passed on. With addRandomOffset, an angle of 30 becomes
                // a value between 20 and 40, chosen anew for each spawned instance.
                if (sp.angle != 0f)
                    enemyOneDirection.angle = sp.addRandomOffset == true ? sp.angle + UnityEngine.Random.Range(-10f,10f) : sp.angle;

                if (sp.movementDelay > 0f)
                    enemyOneDirection.movementDelay = sp.movementDelay;
                
                if (sp.speed > 0f)
                    enemyOneDirection.speed = sp.speed;
                
                if (sp.flipOnSpawn)
                    enemyOneDirection.Flip();
                
                if (sp.HP > 0)
                    enemyOneDirection.HP = sp.HP;

                // A null message is not equal to string.Empty, so null passes this test and is
                // copied through.
                if (sp.waitForDeathMessage != string.Empty)
                    enemyOneDirection.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    enemyOneDirection.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.additionalXForce != 0f)
                    enemyOneDirection.additionalXForce = sp.additionalXForce;

                if (sp.additionalYForce != 0f)
                    enemyOneDirection.additionalYForce = sp.additionalYForce;

                if (sp.takeDamageAfterDistance > 0f)
                    enemyOneDirection.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                // The flag is only set when sp.isShooter is true and Helper.GetZeroOrOne returns
                // 1. Otherwise the prefab keeps its own isShooter value.
                if (sp.isShooter && Helper.GetZeroOrOne() == 1)
                    enemyOneDirection.isShooter = sp.isShooter;

                break;

            // This case takes the lerp and leave parameters but not movementDelay, isShooter or
            // takeDamageAfterDistance.
            case EnemyType.LerpOneDirection:
                EnemyLerpOneDir enemyLerpOneDir = enem.GetComponent<EnemyLerpOneDir>();
                if (enemyLerpOneDir == null) Debug.Log("Spawner error: enemyLerpOneDir is null check enemy type assignment in Spawner");

                enemyLerpOneDir.lookAt = sp.lookAt;
                enemyLerpOneDir.lookForward = sp.lookForward;

                if (sp.angle != 0f)
                    enemyLerpOneDir.angle = sp.angle;

                if (sp.speed > 0f)
                    enemyLerpOneDir.speed = sp.speed;

                if (sp.flipOnSpawn)
                    enemyLerpOneDir.Flip();

                if (sp.HP > 0)
                    enemyLerpOneDir.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    enemyLerpOneDir.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    enemyLerpOneDir.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f)
                    enemyLerpOneDir.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f)
                    enemyLerpOneDir.initialLerpY = sp.initialLerpY;

                if (sp.initialLerpSpeed != 0f)
                    enemyLerpOneDir.initialLerpSpeed = sp.initialLerpSpeed;

                if (sp.leaveDelay != 0f)
                    enemyLerpOneDir.leaveDelay = sp.leaveDelay;

                if (sp.leaveSpeed != 0f)
                    enemyLerpOneDir.leaveSpeed = sp.leaveSpeed;

                if (sp.additionalXForce != 0f)
                    enemyLerpOneDir.additionalXForce = sp.additionalXForce;

                if (sp.additionalYForce != 0f)
                    enemyLerpOneDir.additionalYForce = sp.additionalYForce;

                break;

            // Same as the case above, with the additional second lerp target (secondLerpX and
            // secondLerpY).
            case EnemyType.EnemyLerpZOneDir:
                EnemyLerpZOneDir lerpz = enem.GetComponent<EnemyLerpZOneDir>();
                if (lerpz == null) Debug.Log("Spawner error: enemyLerpZOneDir is null check enemy type assignment in Spawner");

                lerpz.lookAt = sp.lookAt;
                lerpz.lookForward = sp.lookForward;

                if (sp.angle != 0f)
                    lerpz.angle = sp.angle;

                if (sp.speed > 0f)
                    lerpz.speed = sp.speed;

                if (sp.flipOnSpawn)
                    lerpz.Flip();

                if (sp.HP > 0)
                    lerpz.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    lerpz.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    lerpz.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f)
                    lerpz.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f)
                    lerpz.initialLerpY = sp.initialLerpY;

                if (sp.secondLerpX != 0f)
                    lerpz.secondLerpX = sp.secondLerpX;

                if (sp.secondLerpY != 0f)
                    lerpz.secondLerpY = sp.secondLerpY;

                if (sp.initialLerpSpeed != 0f)
                    lerpz.initialLerpSpeed = sp.initialLerpSpeed;

                if (sp.leaveDelay != 0f)
                    lerpz.leaveDelay = sp.leaveDelay;

                if (sp.leaveSpeed != 0f)
                    lerpz.leaveSpeed = sp.leaveSpeed;

                if (sp.additionalXForce != 0f)
                    lerpz.additionalXForce = sp.additionalXForce;

                if (sp.additionalYForce != 0f)
                    lerpz.additionalYForce = sp.additionalYForce;

                break;

            // Circling parameters use a != 0 test, so negative radius or multiplier values are
            // passed through, unlike the > 0 tests in the LerpJagOneDir case.
            case EnemyType.OneDirCirculating:
                EnemyOneDirCirculate enemyCirc = enem.GetComponent<EnemyOneDirCirculate>();
                if (enemyCirc == null) Debug.Log("Spawner error: enemyOneDirCirculate is null check enemy type assignment in Spawner");

                enemyCirc.lookAt = sp.lookAt;
                enemyCirc.lookForward = sp.lookForward;

                if (sp.angle != 0f)
                    enemyCirc.angle = sp.angle;

                if (sp.speed > 0f)
                    enemyCirc.speed = sp.speed;

                if (sp.flipOnSpawn)
                    enemyCirc.Flip();

                if (sp.HP > 0)
                    enemyCirc.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    enemyCirc.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    enemyCirc.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.secondAngle != 0f)
                    enemyCirc.secondAngle = sp.secondAngle;

                if (sp.radius != 0f)
                    enemyCirc.radius = sp.radius;

                if (sp.radiusXMultiplier != 0f)
                    enemyCirc.radiusXMultiplier = sp.radiusXMultiplier;

                if (sp.radiusYMultiplier != 0f)
                    enemyCirc.radiusYmultiplier = sp.radiusYMultiplier;

                if (sp.timeTillCirculate != 0f)
                    enemyCirc.timeTillCirculate = sp.timeTillCirculate;

                // Both direction flags are copied unconditionally, so false values override the
                // prefab.
                enemyCirc.rightToLeft = sp.rightToLeft;
                enemyCirc.circleDownwards = sp.circleDownwards;

                if (sp.additionalXForce != 0f)
                    enemyCirc.additionalXForce = sp.additionalXForce;

                if (sp.additionalYForce != 0f)
                    enemyCirc.additionalYForce = sp.additionalYForce;

                if (sp.takeDamageAfterDistance > 0f)
                    enemyCirc.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                break;

            // This case does not copy lookAt or angle; sinAmplitude and sinFrequency shape the
            // motion instead.
            case EnemyType.Oscillating:
                EnemyOscillating enemyOscill = enem.GetComponent<EnemyOscillating>();
                if (enemyOscill == null) Debug.Log("Spawner error: enemyOscillating is null check enemy type assignment in Spawner");

                if (sp.speed > 0f)
                    enemyOscill.speed = sp.speed;

                if (sp.flipOnSpawn)
                    enemyOscill.Flip();

                if (sp.HP > 0)
                    enemyOscill.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    enemyOscill.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    enemyOscill.releaseDeathMessage = sp.releaseDeathMessage;

                enemyOscill.lookForward = sp.lookForward;

                if (sp.sinAmplitude != 0f)
                    enemyOscill.sinAmplitude = sp.sinAmplitude;

                if (sp.sinFrequency != 0f)
                    enemyOscill.sinFrequency = sp.sinFrequency;

                if (sp.takeDamageAfterDistance > 0f)
                    enemyOscill.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                break;

            case EnemyType.LerpOscillating:
                EnemyLerpOscillating lerpOsc = enem.GetComponent<EnemyLerpOscillating>();
                if (lerpOsc == null) Debug.Log("Spawner error: enemyLerpOscillating is null check enemy type assignment in Spawner");

                lerpOsc.lookAt = sp.lookAt;
                lerpOsc.lookForward = sp.lookForward;

                if (sp.initialLerpX != 0f)
                    lerpOsc.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f)
                    lerpOsc.initialLerpY = sp.initialLerpY;

                if (sp.initialLerpSpeed != 0f)
                    lerpOsc.initialLerpSpeed = sp.initialLerpSpeed;

                if (sp.speed > 0f)
                    lerpOsc.speed = sp.speed;

                if (sp.flipOnSpawn)
                    lerpOsc.Flip();

                if (sp.HP > 0)
                    lerpOsc.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    lerpOsc.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    lerpOsc.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.sinAmplitude != 0f)
                    lerpOsc.sinAmplitude = sp.sinAmplitude;

                if (sp.sinFrequency != 0f)
                    lerpOsc.sinFrequency = sp.sinFrequency;

                // Copied unconditionally, unlike the EnemyBeamDroid case, which only copies a true
                // value.
                lerpOsc.invertOscillating = sp.invertOscillating;

                break;

            case EnemyType.LerpShootOneDir:
                EnemyLerpShootOneDir lerpShootOne = enem.GetComponent<EnemyLerpShootOneDir>();
                if (lerpShootOne == null) Debug.Log("Spawner error: enemyLerpJagOneDir is null check enemy type assignment in Spawner");

                // Only a true value is copied here, so a prefab with lookAt already enabled keeps
                // it even when sp.lookAt is false.
                if (sp.lookAt == true)
                    lerpShootOne.lookAt = sp.lookAt;

                if (sp.angle != 0f)
                    lerpShootOne.angle = sp.angle;

                if (sp.speed > 0f)
                    lerpShootOne.speed = sp.speed;

                if (sp.flipOnSpawn)
                    lerpShootOne.Flip();

                if (sp.HP > 0)
                    lerpShootOne.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    lerpShootOne.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    lerpShootOne.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.shootSequences > 0)
                    lerpShootOne.shootSequences = sp.shootSequences;

                if (sp.shootInterval > 0f)
                    lerpShootOne.shootInterval = sp.shootInterval;

                if (sp.initialLerpX != 0f)
                    lerpShootOne.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f)
                    lerpShootOne.initialLerpY = sp.initialLerpY;

                if (sp.initialLerpSpeed != 0f)
                    lerpShootOne.initialLerpSpeed = sp.initialLerpSpeed;

                if (sp.leaveDelay != 0f)
                    lerpShootOne.leaveDelay = sp.leaveDelay;

                if (sp.leaveSpeed != 0f)
                    lerpShootOne.leaveSpeed = sp.leaveSpeed;

                if (sp.additionalXForce != 0f)
                    lerpShootOne.additionalXForce = sp.additionalXForce;

                if (sp.additionalYForce != 0f)
                    lerpShootOne.additionalYForce = sp.additionalYForce;

                break;

            // The radius, radiusXMultiplier and radiusYMultiplier values use > 0 tests, so
            // negative values are ignored here, while the circulating case passes them through.
            case EnemyType.LerpJagOneDir:
                EnemyLerpJagOneDir enemyLerpJagOneDir = enem.GetComponent<EnemyLerpJagOneDir>();
                if (enemyLerpJagOneDir == null) Debug.Log("Spawner error: enemyLerpJagOneDir is null check enemy type assignment in Spawner");

                if (sp.lookAt == true)
                    enemyLerpJagOneDir.lookAt = sp.lookAt;

                if (sp.angle != 0f)
                    enemyLerpJagOneDir.angle = sp.angle;

                if (sp.speed > 0f)
                    enemyLerpJagOneDir.speed = sp.speed;

                if (sp.flipOnSpawn)
                    enemyLerpJagOneDir.Flip();

                if (sp.HP > 0)
                    enemyLerpJagOneDir.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty)
                    enemyLerpJagOneDir.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty)
                    enemyLerpJagOneDir.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.radius > 0f)
                    enemyLerpJagOneDir.radius = sp.radius;

                if (sp.radiusXMultiplier > 0f)
                    enemyLerpJagOneDir.radiusXMultiplier = sp.radiusXMultiplier;

                if (sp.radiusYMultiplier > 0f)
                    enemyLerpJagOneDir.radiusYMultiplier = sp.radiusYMultiplier;

                if (sp.initialLerpX != 0f)
                    enemyLerpJagOneDir.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f)
                    enemyLerpJagOneDir.initialLerpY = sp.initialLerpY;

                if (sp.initialLerpSpeed != 0f)
                    enemyLerpJagOneDir.initialLerpSpeed = sp.initialLerpSpeed;

                if (sp.leaveDelay != 0f)
                    enemyLerpJagOneDir.leaveDelay = sp.leaveDelay;

                if (sp.leaveSpeed != 0f)
                    enemyLerpJagOneDir.leaveSpeed = sp.leaveSpeed;

                if (sp.initialShootDelay != 0f)
                    enemyLerpJagOneDir.initialShootDelay = sp.initialShootDelay;

                if (sp.shootInterval != 0f)
                    enemyLerpJagOneDir.shootInterval = sp.shootInterval;

                if (sp.shootSequences > 0)
                    enemyLerpJagOneDir.shootSequences = sp.shootSequences;

                if (sp.additionalXForce != 0f)
                    enemyLerpJagOneDir.additionalXForce = sp.additionalXForce;

                if (sp.additionalYForce != 0f)
                    enemyLerpJagOneDir.additionalYForce = sp.additionalYForce;

                break;

            // This case and every case after it copy no lookAt or lookForward values.
            case EnemyType.EnemyLerpEOneDir:
                EnemyLerpEOneDir enemyLerpEOneDir = enem.GetComponent<EnemyLerpEOneDir>();
                
                if (enemyLerpEOneDir == null) Debug.Log("Spawner error: enemyLerpEOneDir is null check enemy type assignment in Spawner");

                if (sp.speed > 0f) enemyLerpEOneDir.speed = sp.speed;

                if (sp.flipOnSpawn) enemyLerpEOneDir.Flip();

                if (sp.HP > 0) enemyLerpEOneDir.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyLerpEOneDir.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyLerpEOneDir.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) enemyLerpEOneDir.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) enemyLerpEOneDir.initialLerpY = sp.initialLerpY;

                if (sp.initialLerpSpeed != 0f) enemyLerpEOneDir.initialLerpSpeed = sp.initialLerpSpeed;

                break;

            // From this case on, only the Asteroid case logs a missing component before the fields
            // are assigned.
            case EnemyType.Boss:
                EnemyBossBase enemyBoss = enem.GetComponent<EnemyBossBase>();
                
                if (sp.speed > 0f) enemyBoss.speed = sp.speed;

                if (sp.flipOnSpawn) enemyBoss.Flip();

                if (sp.HP > 0) enemyBoss.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyBoss.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyBoss.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) enemyBoss.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) enemyBoss.initialLerpY = sp.initialLerpY;

                break;

            case EnemyType.OscillatingBalls:
                EnemyOscillatingBalls enemyOscillBalls = enem.GetComponent<EnemyOscillatingBalls>();
                
                if (sp.speed > 0f) enemyOscillBalls.speed = sp.speed;

                if (sp.flipOnSpawn) enemyOscillBalls.Flip();

                if (sp.HP > 0) enemyOscillBalls.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyOscillBalls.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyOscillBalls.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) enemyOscillBalls.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) enemyOscillBalls.initialLerpY = sp.initialLerpY;

                if (sp.takeDamageAfterDistance > 0f)
                    enemyOscillBalls.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                break;

            case EnemyType.EnemySnake:
                EnemySnake enemySnake = enem.GetComponent<EnemySnake>();
                
                if (sp.speed > 0f) enemySnake.speed = sp.speed;

                if (sp.flipOnSpawn) enemySnake.Flip();
                
                if (sp.HP > 0) enemySnake.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemySnake.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemySnake.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) enemySnake.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) enemySnake.initialLerpY = sp.initialLerpY;

                if (sp.takeDamageAfterDistance > 0f)
                    enemySnake.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                break;

            // Configured through the EnemyBase component itself, so any prefab carrying an
            // EnemyBase-derived component can use this type.
            case EnemyType.EnemySplineGeneric:
                EnemyBase enemyBase = enem.GetComponent<EnemyBase>();

                if (sp.speed > 0f) enemyBase.speed = sp.speed;

                if (sp.flipOnSpawn) enemyBase.Flip();

                if (sp.HP > 0) enemyBase.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyBase.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyBase.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.takeDamageAfterDistance > 0f)
                    enemyBase.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                break;

            // The invader takes its step pattern from horizontalMovesCount,
            // horizontalMoveDistance, verticalMoveDistance and updateMoveTime, each copied only
            // when non-zero.
            case EnemyType.EnemyInvader:
                EnemyInvader enemyInvader = enem.GetComponent<EnemyInvader>();

                if (sp.speed > 0f) enemyInvader.speed = sp.speed;

                if (sp.flipOnSpawn) enemyInvader.Flip();

                if (sp.HP > 0) enemyInvader.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyInvader.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyInvader.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) enemyInvader.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) enemyInvader.initialLerpY = sp.initialLerpY;

                if (sp.initialLerpSpeed != 0f) enemyInvader.initialLerpSpeed = sp.initialLerpSpeed;

                if (sp.horizontalMovesCount != 0) enemyInvader.horizontalMovesCount = sp.horizontalMovesCount;

                if (sp.horizontalMoveDistance != 0f) enemyInvader.horizontalMoveDistance = sp.horizontalMoveDistance;

                if (sp.verticalMoveDistance != 0f) enemyInvader.verticalMoveDistance = sp.verticalMoveDistance;

                if (sp.updateMoveTime != 0f) enemyInvader.updateMoveTime = sp.updateMoveTime;

                // Copied unconditionally from the same flag that the circulating case sends to
                // rightToLeft.
                enemyInvader.moveRight = sp.rightToLeft;

                if (sp.takeDamageAfterDistance > 0f)
                    enemyInvader.takeDamageAfterDistance = sp.takeDamageAfterDistance;

                break;

            // Only speed, HP and the two death messages are configurable for this type; Flip is
            // never called.
            case EnemyType.CirculatingOrb:
                EnemyCirculatingOrb enemyOrb = enem.GetComponent<EnemyCirculatingOrb>();

                if (sp.speed > 0f) enemyOrb.speed = sp.speed;

                if (sp.HP > 0) enemyOrb.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyOrb.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyOrb.releaseDeathMessage = sp.releaseDeathMessage;

                break;

            case EnemyType.TripleCirculating:
                EnemyTripleCirculating tripleCirc = enem.GetComponent<EnemyTripleCirculating>();

                if (sp.speed > 0f) tripleCirc.speed = sp.speed;

                if (sp.HP > 0) tripleCirc.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) tripleCirc.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) tripleCirc.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) tripleCirc.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) tripleCirc.initialLerpY = sp.initialLerpY;

                break;

            case EnemyType.EnemyDroner:
                EnemyDroner droner = enem.GetComponent<EnemyDroner>();

                if (sp.speed > 0f) droner.speed = sp.speed;

                if (sp.HP > 0) droner.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) droner.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) droner.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) droner.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) droner.initialLerpY = sp.initialLerpY;
                break;

            case EnemyType.EnemyBeamDroid:
                EnemyBeamDroid enemyBeamDroid = enem.GetComponent<EnemyBeamDroid>();

                if (sp.speed > 0f) enemyBeamDroid.speed = sp.speed;

                if (sp.HP > 0) enemyBeamDroid.HP = sp.HP;

                if (sp.waitForDeathMessage != string.Empty) enemyBeamDroid.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) enemyBeamDroid.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) enemyBeamDroid.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) enemyBeamDroid.initialLerpY = sp.initialLerpY;

                if (sp.angle != 0f) enemyBeamDroid.angle = sp.angle;

                if (sp.secondAngle != 0f) enemyBeamDroid.secondAngle = sp.secondAngle;

                // Only a true value is copied, so this cannot switch off inversion set on the
                // prefab.
                if (sp.invertOscillating) enemyBeamDroid.invertOscillating = sp.invertOscillating;

                break;

            // The only case after the Boss case that logs a missing component before using it.
            case EnemyType.Asteroid:
                Asteroid asteroid = enem.GetComponent<Asteroid>();

                if (asteroid == null) Debug.Log("Spawner error: asteroid is null check enemy type assignment in Spawner");

                if (sp.speed > 0f) asteroid.speed = sp.speed;

                if (sp.HP > 0) asteroid.HP = sp.HP;

                if (sp.angle != 0f) asteroid.angle = sp.angle;
                
                if (sp.waitForDeathMessage != string.Empty) asteroid.waitForDeathMessage = sp.waitForDeathMessage;
                
                if (sp.releaseDeathMessage != string.Empty) asteroid.releaseDeathMessage = sp.releaseDeathMessage;
                
                if (sp.takeDamageAfterDistance > 0f)
                    asteroid.takeDamageAfterDistance = sp.takeDamageAfterDistance;
                
                break;

            // The parameters are reused under other names: shootInterval sets shootRate, and
            // leaveDelay sets autoDestroyTime. Both are copied only when positive.
            case EnemyType.Volcano:
                Volcano volcano = enem.GetComponent<Volcano>();

                if (sp.shootInterval > 0f) volcano.shootRate = sp.shootInterval;

                if (sp.leaveDelay > 0f) volcano.autoDestroyTime = sp.leaveDelay;

                if (sp.waitForDeathMessage != string.Empty) volcano.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) volcano.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialLerpX != 0f) volcano.initialLerpX = sp.initialLerpX;

                if (sp.initialLerpY != 0f) volcano.initialLerpY = sp.initialLerpY;

                break;

            case EnemyType.SplinedSnake:
                EnemySplinedSnakeBase splinedSnake = enem.GetComponent<EnemySplinedSnakeBase>();

                if (sp.HP > 0) splinedSnake.HP = sp.HP;

                // invertOscillating is reused to set invertYCoords. A false value leaves the
                // prefab's own setting in place instead of clearing it.
                if (sp.invertOscillating) splinedSnake.invertYCoords = true;

                if (sp.waitForDeathMessage != string.Empty) splinedSnake.waitForDeathMessage = sp.waitForDeathMessage;

                if (sp.releaseDeathMessage != string.Empty) splinedSnake.releaseDeathMessage = sp.releaseDeathMessage;

                if (sp.initialShootDelay > 0f) splinedSnake.initialShootDelay = sp.initialShootDelay;

                if (sp.shootInterval > 0f) splinedSnake.shootInterval = sp.shootInterval;

                if (sp.takeDamageAfterDistance > 0f)
                    splinedSnake.takeDamageAfterDistance = sp.takeDamageAfterDistance;
                
                break;
        }

        //Bullet Parameters
        if (sp.setBulletParameters)
        {
            // When setBulletParameters is true, the spawned prefab needs a ShootBullets component.
            // Unlike the enemy fields above, every bullet value is copied unconditionally, zeros
            // included.
            ShootBullets sb = enem.GetComponent<ShootBullets>();
            sb.bulletPattern = sp.bulletPattern;
            sb.shootDirection = sp.shootDirection;
            sb.bullet = sp.bullet;
            sb.numberOfBulletsToFire = sp.numberOfBulletsToFire;
            sb.bulletSpeed = sp.bulletSpeed;
            sb.timeBetweenBullets = sp.timeBetweenBullets;
            sb.lookAtPlayer = sp.lookAtPlayer;
            sb.numberOfWaves = sp.numberOfWaves;
            sb.timeBetweenWaves = sp.timeBetweenWaves;
            sb.randomStartTime = sp.randomStartTime;
            sb.randomEndTime = sp.randomEndTime;
        }

        // A numberToSpawn of 0 or less means this stop condition never fires. For example, with 3,
        // the third instance cancels the schedule right after it is created.
        if (sp.spawnStopType == SpawnStopType.AfterNumberToSpawn && sp.numberToSpawn > 0 && currentSpawns >= sp.numberToSpawn)
        {
            // Cancels every pending SpawnOnce invoke on this component, including schedules added
            // by earlier notifications.
            CancelInvoke("SpawnOnce");

            // Leaves the counter at zero so that a later spawn notification starts counting fresh.
            currentSpawns = 0;

        }      
    }

    /// <summary>
    /// Stops spawning when the broadcast text matches one of this spawner's stored messages.
    /// Messages from other spawners are ignored.
    /// </summary>
    void ReleaseDeathMessage(Notification note)
    {
        // The comparison uses note.data.ToString(), so the notification data must not be null.
        if (_deathMessages.Contains(note.data.ToString()))
        {
            // As on the count stop, this cancels all SpawnOnce schedules on this component, not
            // only the one tied to the matching message.
            CancelInvoke("SpawnOnce");
            // Removes every copy of the message. If two notifications stored the same text, one
            // release clears both.
            _deathMessages.RemoveAll(t => t == note.data.ToString());
        }
    }
}
