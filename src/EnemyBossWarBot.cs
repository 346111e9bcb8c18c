/*
 * Controls a robotic boss that glides to an engage position and wanders among four points around
 * it. It then cycles through three attacks: a sniper shot and a machine-gun burst, each fired
 * after moving level with the player, and an energy beam fired from a point 1.25 units below the
 * engage position. The mode decides what FixedUpdate does on arrival, and
 * performedActionAtDestination makes each attack start only once. Completion flows back through
 * ShootComplete, reached from both rifle barrels' callbacks and from a 6 s timer after the beam.
 * From there, RevertToEngagedStateAfterShooting resumes wandering and schedules ShootRandom three
 * seconds later.
 */
using UnityEngine;

public class EnemyBossWarBot : EnemyBossBase {

    // *** Used in all Robotic bosses ***

    ShootBullets barrelRifleSniper;
    ShootBullets2 barrelRifleMachineGun;

    public Transform barrelEnergyWeapon;
    public GameObject laserWarmup;
    public GameObject energyBeam;

    private Vector3 energyWeaponLaunchPosition;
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
    // ***

    // *******************************

    private Vector3 targetPosition = Vector3.zero;

    void Start() {
        if(initialLerpSpeed == 0f) {
            initialLerpSpeed = speed;
        }
        engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0f);
        // Same x as engagePosition and 1.25 lower; e.g. engagePosition (8, 2) gives a launch point
        // of (8, 0.75).
        energyWeaponLaunchPosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY - 1.25f, 0f);
        pos1 = new Vector3(engagePosition.x, engagePosition.y + 1.75f, 0f);
        pos2 = new Vector3(engagePosition.x - 1.5f, engagePosition.y + 3f, 0f);
        pos3 = new Vector3(engagePosition.x, engagePosition.y - 1.75f, 0f);
        pos4 = new Vector3(engagePosition.x - 1.5f, engagePosition.y - 3f, 0f);
        targetPosition = engagePosition; // ... to start

        barrelRifleSniper = GetComponent<ShootBullets>();
        // Both rifle barrels share this callback, which picks its delay from the current mode.
        barrelRifleSniper.FireComplete = new ShootBullets.FireSequenceComplete(ShootComplete);

        barrelRifleMachineGun = GetComponent<ShootBullets2>();
        barrelRifleMachineGun.FireComplete = new ShootBullets.FireSequenceComplete(ShootComplete);

        objPlayer = GameObject.FindGameObjectWithTag("Player");
        anim = GetComponent<Animator>();

        moveSpeed = initialLerpSpeed;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();

        // A zero target means no movement; each step closes moveSpeed * deltaTime of the remaining
        // gap and counts as arrived within 0.2 units.
        if(targetPosition != Vector3.zero && !arrivedAtDestination) {
            transform.position = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);
            if(Vector2.Distance(transform.position, targetPosition) < 0.2f) {
                arrivedAtDestination = true;
            }
        }

        // *** Common with all robotic bosses ***
        if(mode == Mode.Starting && arrivedAtDestination) {
            // Unlike the tortoise bosses, the first attack is scheduled inside Engage rather than
            // here.
            Engage();
            if(waitForDeathMessage != string.Empty) {
                NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
            }
        }

        if(mode == Mode.Engaged && arrivedAtDestination) {
            SetTargetPosition();
        }

        // At most one attack branch runs per step, and each sets the flag first so that later
        // steps at the same spot do not refire.
        if(mode == Mode.ShootRifleSniper && arrivedAtDestination && !performedActionAtDestination) {
            performedActionAtDestination = true;
            ShootRifleSniper();
        }
        else if(mode == Mode.ShootRifleMachineGun && arrivedAtDestination && !performedActionAtDestination) {
            performedActionAtDestination = true;
            ShootRifleMachineGun();
        }
        else if(mode == Mode.ShootEnergyWeapon && arrivedAtDestination && !performedActionAtDestination) {
            performedActionAtDestination = true;
            // The beam is spawned 0.8 s after the warmup trigger, effect and sound.
            Invoke("ProcessLaserWarmup", 0.01f);
            Invoke("ShootEnergyWeapon", 0.8f);
        }
        // ***
    }

    void ChangeSpeed() {
        moveSpeed = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }

    void Engage() {
        mode = Mode.Engaged;
        // Speed is rerolled every second from here on, which also replaces the maxSpeed set for
        // rifle approaches within a second or so.
        InvokeRepeating("ChangeSpeed", 0.1f, 1f);
        Invoke("SetTargetPosition", 1f);

        Invoke("ShootRifleSniperManual", 4f);
    }

    void ShootRifleSniperManual() {
        // Rushes to the player's current height; FixedUpdate sets the sniper trigger on arrival.
        targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
        moveSpeed = maxSpeed;
        mode = Mode.ShootRifleSniper;
        arrivedAtDestination = false;
        performedActionAtDestination = false;
    }

    void ShootRandom() {
        // The bands 0–32, 33–65 and 66–99 give the sniper and the beam 33% each and the machine
        // gun 34%. The sniper aims 0.3 below the player, and the beam branch keeps the current
        // speed.
        int rnd = UnityEngine.Random.Range(0, 100);

        if(rnd < 33) {
            targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y - 0.3f);
            moveSpeed = maxSpeed;
            mode = Mode.ShootRifleSniper;
            arrivedAtDestination = false;
            performedActionAtDestination = false;
        }
        else if(rnd < 66) {
            targetPosition = energyWeaponLaunchPosition;
            mode = Mode.ShootEnergyWeapon;
            arrivedAtDestination = false;
            performedActionAtDestination = false;
        }
        else {
            targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
            moveSpeed = maxSpeed;
            mode = Mode.ShootRifleMachineGun;
            arrivedAtDestination = false;
            performedActionAtDestination = false;
        }
    }

    void ShootRifleSniper() {
        // Only sets the animator trigger; the barrel itself fires in
        // ProcessShootRifleSniperFromAnim.
        anim.SetTrigger("ShootRifleSniper");
    }

    void ProcessShootRifleSniperFromAnim() {
        // ShootComplete, registered as this barrel's callback, sees the mode still set to
        // ShootRifleSniper and so uses the 0.5 s delay.
        barrelRifleSniper.Shoot(facingRight);
    }

    void ShootRifleMachineGun() {
        anim.SetTrigger("ShootRifleMachineGun");
        // Setting the mode again keeps ShootComplete on its 0.25 s machine-gun delay.
        mode = Mode.ShootRifleMachineGun;
        barrelRifleMachineGun.Shoot(facingRight);
    }

    void ProcessLaserWarmup() {
        anim.SetTrigger("ShootEnergyWeapon");
        Instantiate(laserWarmup, barrelEnergyWeapon.position, Quaternion.Euler(new Vector3(0f, 0f, 90f)));
        NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
    }

    void ShootEnergyWeapon() {
        // While the game is paused no beam spawns, but ShootComplete is still scheduled below, so
        // the cycle continues either way.
        if(!GameManager.Instance.IsPaused) {
            float angle;
            float rotationAngle;
            // The beam gets initialAngle 90 with rotationAngle -140, or the mirror pair -90 and
            // 140, chosen by Helper.GetZeroOrOne.
            if(Helper.GetZeroOrOne() == 0) {
                angle = 90f;
                rotationAngle = -140f;
            }
            else {
                angle = -90f;
                rotationAngle = 140f;
            }
            GameObject bullet = (GameObject)Instantiate(energyBeam, barrelEnergyWeapon.position, Quaternion.Euler(new Vector3(0f, 0f, angle)));
            EnergyBeam eb = bullet.GetComponent<EnergyBeam>();
            eb.initialAngle = angle;
            eb.rotationAngle = rotationAngle;
            NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.EnergyBeam, 2, 2.75f));
        }

        // A fixed 6 s timer ends the energy attack, because the beam object reports nothing back
        // to this class.
        Invoke("ShootComplete", 6f);
    }

    void ShootComplete() {
        // Engaged and Starting have no case, so a completion arriving in those modes does nothing.
        switch(mode) {
            case Mode.ShootRifleSniper:
            case Mode.ShootEnergyWeapon:
                Invoke("RevertToEngagedStateAfterShooting", 0.5f);
                break;
            case Mode.ShootRifleMachineGun:
                Invoke("RevertToEngagedStateAfterShooting", 0.25f);
                break;
        }
    }

    void RevertToEngagedStateAfterShooting() {
        mode = Mode.Engaged;
        anim.SetTrigger("IdleRifle");
        // The mode becomes Engaged while arrivedAtDestination is still true, so the next
        // FixedUpdate picks a wander point at once.
        Invoke("ShootRandom", 3f);
    }

    void SetTargetPosition() {
        arrivedAtDestination = false;
        // Four bands of 25 over 0–99 make the wander points equally likely.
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

    private enum Mode {
        Starting = 0,
        Engaged = 1,
        ShootRifleSniper = 2,
        ShootRifleMachineGun = 3,
        ShootEnergyWeapon = 4
    }
}
