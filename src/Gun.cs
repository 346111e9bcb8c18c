/*
 * Spawns the player's shots. Start reads the weapon choice through SetWeapons, fixes the firing
 * directions, then runs the Shoot coroutine, which each interval fires a main shot plus optional
 * diagonal and side-gun shots while the static shoot flag is set and the game isn't paused.
 * SetWeapons also picks the bullet prefab and the static bulletPower, and creates or destroys a
 * BendyLazer instance that ActivateBendyLazer engages on its own interval. Homing missiles run on
 * InvokeRepeating, and side guns are switched on and off by notifications whose data carries their
 * frequency and duration.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {

    /// <summary>
    /// Shared damage value, overwritten by SetWeapons; a weapon or scene name not matched there
    /// leaves the previous value.
    /// </summary>
    public static int bulletPower = 20;
    public static int missilePower = 50;

    public float bulletSpeed = 1000;
    public float timeBetweenBullets = 1;
    public float timeBetweenBendyLazer = 1;

    public Transform barrelTop;
    public Transform barrelTopFront;
    public Transform barrelCentre;
    public Transform barrelFrontBottom;
    public Transform barrelBottom;

    public Rigidbody2D _bullet;
    public Rigidbody2D _electricBolt;
    public Rigidbody2D _magmaBall;
    public Rigidbody2D _plasmaBullet;
    public Rigidbody2D _fireBolt;
    public Rigidbody2D _lazer;

    public GameObject homingMissile;
    public GameObject _bendyLazer;
    /// <summary>
    /// True while a BendyLazer instance exists, so SetWeapons only creates or destroys one when the
    /// saved flag changes.
    /// </summary>
    bool _bendyLazerHot;
    public GameObject nuke;
    public GameObject sideGunObject;
    GameObject topSideGunObject;
    GameObject bottomSideGunObject;
    public GameObject warmUpObject;
    GameObject topWarmUpObject;
    GameObject bottomWarmUpObject;


    public bool threeWay = false;
    public bool threeWayFull = false;
    public bool sides = false;
    public bool threeWayNarrow = true;
    /// <summary>
    /// In narrow three-way mode this flips after each diagonal volley, so the top and bottom
    /// diagonals alternate.
    /// </summary>
    bool threeWayTop = true;
    public bool homingMissiles = false;
    public bool bendyLazer = false;

    private BendyLazer bendyLazerScript;

    public AudioClip shootSound;
    AudioSource audioSource;

    private Rigidbody2D bullet;

    private Rigidbody2D sideBullet;

    Vector3 launchPoint; 

    Quaternion forwardRotation;
    Vector3 forwardDirection;
    Quaternion topFrontRotationNarrow;
    Vector3 topFrontDirectionNarrow;
    Quaternion bottomFrontRotationNarrow;
    Vector3 bottomFrontDirectionNarrow;

    /// <summary>
    /// Static flag the firing loops read; Start clears it, so nothing fires until it is set
    /// elsewhere.
    /// </summary>
    public static bool shoot;

    // Bonus section
    public static bool sideGunOn = false;
    /// <summary>
    /// Side guns fire on every Nth main shot. Notification data replaces the value, and it must be
    /// positive, since zero makes the modulo in Shoot throw.
    /// </summary>
    int sideGunFrequency = 3;
    int sideGunTime;

    void Start()
    {
        // Subscribes under names that match StartBonusSideGuns and StopBonusSideGuns below.
        NotificationCenter.DefaultCenter().AddObserver(this, "StartBonusSideGuns");
        NotificationCenter.DefaultCenter().AddObserver(this, "StopBonusSideGuns");

        // The bullet prefab is chosen before the Shoot coroutine starts instantiating it.
        SetWeapons();
        SetInitialAngles();
        
        shoot = false;
        // A new gun has no side guns yet, whatever a gun before a reload left on.
        sideGunOn = false;
        // Shoot waits while shoot is false, so starting it here fires nothing yet.
        StartCoroutine("Shoot");

        audioSource = GetComponent<AudioSource>();
        // The saved volume is divided by 320: an FXVolume of 160 gives 0.5.
        audioSource.volume = GameManager.Instance.savedData.FXVolume / (8 * 40f);

        if (homingMissiles)
        {
            // First volley after 2 seconds, then every 3; homingMissiles is read only here, so
            // later changes to it have no effect.
            InvokeRepeating("LaunchMissiles", 2, 3);
        }
    }

    protected virtual void FixedUpdate()
    {
        if (sideGunOn)
        {
            // Side guns aren't parented, so they trail the barrels. In FixedUpdate deltaTime is
            // the fixed step, and at 0.02 each step closes 24 percent of the gap.
            topSideGunObject.transform.position = Vector2.Lerp(topSideGunObject.transform.position, barrelTop.position, Time.deltaTime*12);
            bottomSideGunObject.transform.position = Vector2.Lerp(bottomSideGunObject.transform.position, barrelBottom.position, Time.deltaTime * 12);
        }
    }

    /// <summary>
    /// bonusWeapon overrides the saved selection; with bonusWeaponSet true the bendy laser check is
    /// skipped, so a bonus weapon leaves the laser as it is.
    /// </summary>
    public void SetWeapons(string bonusWeapon = null, bool bonusWeaponSet = false)
    {
        string weapon;
        
        if (bonusWeapon == null)
            weapon = GameManager.Instance.savedData.SelectedWeapon;
        else
            weapon = bonusWeapon;
            
        switch (weapon)
        {
            // The basic bullet has power 10 in every scene; the other weapons scale by scene pair.
            case "BULLET":
                bullet = _bullet;
                bulletPower = 10;
                break;
            case "ELECTRICBOLT":
                bullet = _electricBolt;
                // Power is looked up by the loaded scene name; a scene outside Scene01 to Scene08
                // keeps the previous bulletPower.
                switch (Application.loadedLevelName)
                {
                    case "Scene01":
                    case "Scene02":
                        bulletPower = 15; break;
                    case "Scene03":
                    case "Scene04":
                        bulletPower = 15; break;
                    case "Scene05":
                    case "Scene06":
                        bulletPower = 15; break;
                    case "Scene07":
                    case "Scene08":
                        bulletPower = 16; break;
                }
                break;
            case "MAGMABALL":
                bullet = _magmaBall;
                switch (Application.loadedLevelName)
                {
                    case "Scene01":
                    case "Scene02":
                        bulletPower = 15; break;
                    case "Scene03":
                    case "Scene04":
                        bulletPower = 18; break;
                    case "Scene05":
                    case "Scene06":
                        bulletPower = 20; break;
                    case "Scene07":
                    case "Scene08":
                        bulletPower = 22; break;
                }
                break;
            case "PLASMABULLET":
                bullet = _plasmaBullet;
                switch (Application.loadedLevelName)
                {
                    case "Scene01":
                    case "Scene02":
                        bulletPower = 16; break;
                    case "Scene03":
                    case "Scene04":
                        bulletPower = 22; break;
                    case "Scene05":
                    case "Scene06":
                        bulletPower = 25; break;
                    case "Scene07":
                    case "Scene08":
                        bulletPower = 28; break;
                }
                break;
            case "FIREBOLT":
                bullet = _fireBolt;
                switch (Application.loadedLevelName)
                {
                    case "Scene01":
                    case "Scene02":
                        bulletPower = 18; break;
                    case "Scene03":
                    case "Scene04":
                        bulletPower = 26; break;
                    case "Scene05":
                    case "Scene06":
                        bulletPower = 30; break;
                    case "Scene07":
                    case "Scene08":
                        bulletPower = 34; break;
                }
                break;
            case "LAZER":
                bullet = _lazer;
                switch (Application.loadedLevelName)
                {
                    case "Scene01":
                    case "Scene02":
                        bulletPower = 20; break;
                    case "Scene03":
                    case "Scene04":
                        bulletPower = 30; break;
                    case "Scene05":
                    case "Scene06":
                        bulletPower = 35; break;
                    case "Scene07":
                    case "Scene08":
                        bulletPower = 50; break;
                }
                break;
        }

        if (!bonusWeaponSet)
        {
            // Creates the laser when the saved flag is on and none exists, and destroys it when
            // the flag is off and one exists.
            if (!_bendyLazerHot && GameManager.Instance.savedData.BendyLaserHot)
            {
                InitiateBendyLazer();
            }
            else if (_bendyLazerHot && !GameManager.Instance.savedData.BendyLaserHot)
            {
                // The engage loop stops before the instance it drives is destroyed; stopping by
                // name works because the loop was started by name.
                StopCoroutine("ActivateBendyLazer");
                _bendyLazerHot = false;
                Destroy(bendyLazerScript.gameObject);
            }
        }
    }

    private void SetInitialAngles()
    {
        // Directions are fixed here from transform.up at Start. With up as (0, 1, 0), -90 gives
        // forward (1, 0, 0), -85 gives about (0.996, 0.087), slightly upward, and -95 the mirror
        // image downward.
        forwardRotation = Quaternion.Euler(0, 0, -90);
        forwardDirection = forwardRotation * transform.up;

        topFrontRotationNarrow = Quaternion.Euler(0, 0, -85);
        topFrontDirectionNarrow = topFrontRotationNarrow * transform.up;

        bottomFrontRotationNarrow = Quaternion.Euler(0, 0, -95);
        bottomFrontDirectionNarrow = bottomFrontRotationNarrow * transform.up;
     }

    IEnumerator Shoot()
    {
        bool shoot3Way = false;
        int sideCount = 0;

        // While paused or not shooting, the loop only waits and checks again each interval.
        while (true)
        {
            if (GameManager.Instance.IsPaused || !shoot)
                yield return new WaitForSeconds(timeBetweenBullets);
            else
            {

                // Main shot from the gun position, with up to 0.2 of random vertical jitter.
                launchPoint = new Vector3(transform.position.x, transform.position.y + Random.Range(-0.2f, 0.2f), 0); 

                Rigidbody2D bulletInstance = Instantiate(bullet, launchPoint, forwardRotation) as Rigidbody2D;
                bulletInstance.AddForce(forwardDirection * bulletSpeed);

                if (threeWay == true)
                {
                    // shoot3Way flips on every main shot, so diagonals go out on every second one.
                    // Since it starts false, shot 2 sends the top diagonal and shot 4 the bottom
                    // one, unless threeWayFull sends both.
                    if (shoot3Way == true)
                    {
                        if (threeWayFull == true || threeWayTop == true)
                        {
                            Rigidbody2D bulletInstanceNE = Instantiate(bullet, barrelTopFront.position, topFrontRotationNarrow) as Rigidbody2D;
                            bulletInstanceNE.AddForce(topFrontDirectionNarrow * bulletSpeed);
                        }
                        if (threeWayFull == true || threeWayTop == false)
                        {
                            Rigidbody2D bulletInstanceSE = Instantiate(bullet, barrelFrontBottom.position, bottomFrontRotationNarrow) as Rigidbody2D;
                            bulletInstanceSE.AddForce(bottomFrontDirectionNarrow * bulletSpeed);
                        }

                        threeWayTop = !threeWayTop;
                    }

                    shoot3Way = !shoot3Way;
                }

                if (sideGunOn)
                {
                    // sideCount is local to the coroutine and isn't reset when side guns stop.
                    // With frequency 3, side shots go out on the 3rd, 6th and 9th main shot.
                    sideCount += 1;

                    if (sideCount % sideGunFrequency == 0)
                    {
                        launchPoint = new Vector3(topSideGunObject.transform.position.x, topSideGunObject.transform.position.y + Random.Range(-0.2f, 0.2f), 0);
                        
                        Rigidbody2D bulletInstanceTop = Instantiate(bullet, launchPoint, forwardRotation) as Rigidbody2D;
                        bulletInstanceTop.AddForce(forwardDirection * bulletSpeed);
                       
                        launchPoint = new Vector3(bottomSideGunObject.transform.position.x, bottomSideGunObject.transform.position.y + Random.Range(-0.2f, 0.2f), 0);
                        Rigidbody2D bulletInstanceBottom = Instantiate(bullet, launchPoint, forwardRotation) as Rigidbody2D;
                        bulletInstanceBottom.AddForce(forwardDirection * bulletSpeed);

                        sideCount = 0;
                    }
                }

                // One sound per volley, however many bullets were spawned.
                audioSource.PlayOneShot(shootSound);
                yield return new WaitForSeconds(timeBetweenBullets);
            }
        }
    }

    void LaunchMissiles()
    {
        if (GameManager.Instance.IsPaused || !shoot)
            return;

        // Two missiles start at the barrel centre with glide targets 1.2 above and below it, which
        // HomingMissile lerps toward before engaging.
        GameObject homingMissileInstance1 = Instantiate(homingMissile, barrelCentre.position, Quaternion.identity) as GameObject;
        HomingMissile script1 = homingMissileInstance1.GetComponent<HomingMissile>();
        script1.lerpLocation = new Vector2(barrelCentre.position.x, barrelCentre.position.y + 1.2f);

        GameObject homingMissileInstance2 = Instantiate(homingMissile, barrelCentre.position, Quaternion.identity) as GameObject;
        HomingMissile script2 = homingMissileInstance2.GetComponent<HomingMissile>();
        script2.lerpLocation = new Vector2(barrelCentre.position.x, barrelCentre.position.y - 1.2f);
    }

    public void InitiateBendyLazer()
    {
        // Set before spawning so SetWeapons treats the laser as existing.
        _bendyLazerHot = true;
        
        GameObject bendyLazerInstance = Instantiate(_bendyLazer, transform.position, Quaternion.identity) as GameObject;
        bendyLazerInstance.SetActive(true);
        bendyLazerScript = bendyLazerInstance.GetComponent<BendyLazer>();
        // Started by name so SetWeapons can stop it by name.
        StartCoroutine("ActivateBendyLazer");
    }

    public void FireNuke()
    {
        Instantiate(nuke, transform.position, Quaternion.identity);
    }

    IEnumerator ActivateBendyLazer()
    {
        while (true)
        {
            // Idle checks wait here and again at the end of the loop, so they come every two
            // intervals; when shooting, Engage runs and one interval passes.
            if (GameManager.Instance.IsPaused || !shoot)
                yield return new WaitForSeconds(timeBetweenBendyLazer);
            else if (shoot)
            {
                bendyLazerScript.Engage();
            }
            yield return new WaitForSeconds(timeBetweenBendyLazer);
        }
    }


    #region Bonus Section

    private void StartBonusSideGuns(Notification note)
    {
        // note.data is read as "frequency|seconds": "3|10" fires side guns on every 3rd shot for
        // 10 seconds. int.Parse throws on any other form.
        sideGunFrequency = int.Parse(note.data.ToString().Split('|')[0]);
        sideGunTime = int.Parse(note.data.ToString().Split('|')[1]);

        // A new pickup while they are on replaces the side guns and their timer.
        CancelInvoke("StopSideGuns");
        if (sideGunOn) StopSideGuns();

        // Warm-up objects are parented to the gun so they move with it; the side guns are not, and
        // FixedUpdate pulls them to the barrels.
        topWarmUpObject = Instantiate(warmUpObject, barrelTop.position, Quaternion.identity) as GameObject;
        topWarmUpObject.transform.SetParent(transform);
        bottomWarmUpObject = Instantiate(warmUpObject, barrelBottom.position, Quaternion.identity) as GameObject;
        bottomWarmUpObject.transform.SetParent(transform);
        topSideGunObject = Instantiate(sideGunObject, barrelTop.position, Quaternion.identity) as GameObject;
        bottomSideGunObject = Instantiate(sideGunObject, barrelBottom.position, Quaternion.identity) as GameObject;

        sideGunOn = true;

        // A duration of 0 or less sets no timed stop, so only StopBonusSideGuns ends them.
        if (sideGunTime > 0)
        {
            Invoke("StopSideGuns", sideGunTime);
        }
    }

    private void StopBonusSideGuns()
    {
        StopSideGuns();
    }

    private void StopSideGuns()
    {   
        // Clearing the flag stops both the extra shots in Shoot and the trailing in FixedUpdate.
        sideGunOn = false;
        Destroy(topSideGunObject);
        Destroy(bottomSideGunObject);
    }
    #endregion
}
