/*
 * Drives a boss that glides from its spawn point to an engage position, then wanders among four
 * fixed points around it while firing one of two barrels. FixedUpdate eases the transform toward
 * targetPosition on each physics step and sets arrivedAtDestination once it is within 0.2 units.
 * The mode field then decides what that arrival triggers. Attacks are chained through timers and a
 * shared callback: ShootBulletsComplete, registered on both barrels, leads to RevertToEngaged,
 * which schedules Shoot two seconds later. The first volley, four seconds after engaging,
 * therefore starts a loop that keeps repeating.
 */
using System;
using UnityEngine;

public class EnemyBossTortoise : EnemyBossBase {

    // *** Used in all tortoises ***

    ShootBullets barrelMultiple;
    ShootBullets2 barrelBigBullet;

    public Transform barrelFront;
    public GameObject laserWarmup;

    private float moveSpeed = 0f;
    private Vector3 engagePosition;
    private bool arrivedAtDestination;
    private bool performedActionAtDestination;
    private Mode mode;
    private GameObject objPlayer;
    private Animator anim;
    private Vector3 pos1, pos2, pos3, pos4;

    public float minSpeed = 2f;
    public float maxSpeed = 5f;

    // *******************************

    private Vector3 targetPosition = Vector3.zero;
    /// <summary>
    /// SetAnim sends a trigger only when it differs from the last one sent, so an early
    /// SetAnim("Idle") sends nothing.
    /// </summary>
    private string previousTrigger = "Idle";

    void SetAnim(string trigger) {
        if(trigger == previousTrigger) {
            return;
        }
        anim.SetTrigger(trigger);
        previousTrigger = trigger;
    }

    void Start() {
        if(initialLerpSpeed == 0f) {
            initialLerpSpeed = speed;
        }
        // The points are fixed once, from the spawn point; e.g. spawn (12, 2) with initialLerpX -4
        // and initialLerpY 0 gives engagePosition (8, 2), pos1 (8, 3.75), pos2 (6.5, 5), pos3 (8,
        // 0.25) and pos4 (6.5, -1).
        engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0f);
        pos1 = new Vector3(engagePosition.x, engagePosition.y + 1.75f, 0f);
        pos2 = new Vector3(engagePosition.x - 1.5f, engagePosition.y + 3f, 0f);
        pos3 = new Vector3(engagePosition.x, engagePosition.y - 1.75f, 0f);
        pos4 = new Vector3(engagePosition.x - 1.5f, engagePosition.y - 3f, 0f);
        targetPosition = engagePosition; // ... to start

        barrelMultiple = GetComponent<ShootBullets>();
        // Both barrels report to the same method, which tells them apart only by the current mode.
        barrelMultiple.FireComplete = new ShootBullets.FireSequenceComplete(ShootBulletsComplete);

        barrelBigBullet = GetComponent<ShootBullets2>();
        barrelBigBullet.FireComplete = new ShootBullets.FireSequenceComplete(ShootBulletsComplete);

        objPlayer = GameObject.FindGameObjectWithTag("Player");
        anim = GetComponent<Animator>();

        moveSpeed = initialLerpSpeed;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();

        // A zero targetPosition means there is no target. Each step closes the fraction moveSpeed
        // * deltaTime of the remaining gap; e.g. speed 3 at a 0.02 s step closes 6% per tick, so
        // the boss slows as it nears the target, and the 0.2 threshold is what ends the approach.
        if(targetPosition != Vector3.zero && !arrivedAtDestination) {
            transform.position = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);

            if(Vector2.Distance(transform.position, targetPosition) < 0.2f) {
                arrivedAtDestination = true;
            }
        }

        // *** Common with all tortoises ***

        if(mode == Mode.Starting && arrivedAtDestination) {
            // Runs once, because Engage leaves Starting; the Engaged check just below then sees
            // arrival on this same step and picks the first wander point.
            Engage();
            Invoke("ShootMultipleManual", 4f);
            if(waitForDeathMessage != string.Empty) {
                NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
            }
        }

        if(mode == Mode.Engaged && arrivedAtDestination) {
            // Each arrival while Engaged picks a new random point at once, so the boss keeps
            // wandering until Shoot switches mode.
            SetTargetPosition();
        }

        // The flag stops this from rescheduling on every step while the boss sits at the target;
        // the warmup plays first and the big bullet follows 0.9 s later.
        if(mode == Mode.ShootBigBullet && arrivedAtDestination && !performedActionAtDestination) {
            SetAnim("Idle");
            performedActionAtDestination = true;
            Invoke("ProcessLaserWarmup", 0.01f);
            Invoke("ProcessShootBigBullet", 0.9f);
        }

        // ***
    }

    void Engage() {
        SetAnim("Spin");
        mode = Mode.Engaged;
        // Speed rerolls start 0.1 s in and repeat every second; nothing in this class cancels
        // them.
        InvokeRepeating("ChangeSpeed", 0.1f, 1f);
        Invoke("SetTargetPosition", 1f);
    }

    void RevertToEngaged() {
        SetAnim("Spin");
        mode = Mode.Engaged;
        Invoke("SetTargetPosition", 0.01f);
        Invoke("Shoot", 2f);
    }

    void ShootMultipleManual() {
        barrelMultiple.Shoot(facingRight);
    }

    void Shoot() {
        // Range(0, 100) on ints yields 0 to 99, so each branch has a 50% chance.
        int rnd = UnityEngine.Random.Range(0, 100);

        if(rnd < 50) {
            barrelMultiple.Shoot(facingRight);
        }
        else {
            // Keeps the current x and lines up with the player's y, with z 0 from the two-argument
            // constructor. The mode stays ShootBigBullet until the completion callback, so
            // wandering is paused until then.
            targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
            mode = Mode.ShootBigBullet;
            arrivedAtDestination = false;
            performedActionAtDestination = false;
        }
    }

    void ProcessShootBigBullet() {
        barrelBigBullet.Shoot(facingRight);
    }

    void ProcessLaserWarmup() {
        Instantiate(laserWarmup, barrelFront.position, Quaternion.Euler(new Vector3(0f, 0f, 90f)));
        NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
    }

    /// <summary>
    /// After the multi-shot the mode is still Engaged, so the boss rejoins the cycle at once; after
    /// the big bullet it holds its place for two seconds first.
    /// </summary>
    void ShootBulletsComplete() {
        if(mode == Mode.Engaged) {
            RevertToEngaged();
        }
        else {
            Invoke("RevertToEngaged", 2f);
        }
    }

    void SetTargetPosition() {
        arrivedAtDestination = false;
        // Values 0 to 99 fall into four bands of 25, so each point is equally likely and the last
        // test always holds.
        int rnd = UnityEngine.Random.Range(0, 100);

        if(rnd < 25) {
            targetPosition = pos1;
        }
        else if(rnd < 50) {
            targetPosition = pos2;
        }
        else if(rnd < 75) {
            targetPosition = pos3;
        }
        else if(rnd < 100) {
            targetPosition = pos4;
        }
    }

    // *** Used in some tortoises ***

    void ChangeSpeed() {
        // The float overload includes both ends, so the speed can be anything from minSpeed to
        // maxSpeed.
        moveSpeed = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }

    private enum Mode {
        Starting = 0,
        Engaged = 1,
        ShootBigBullet = 2
    }
}
