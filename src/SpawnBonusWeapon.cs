/*
 * When the camera trigger reaches this marker, it spawns one bonus weapon pickup at a named spawn
 * point and then removes itself, either at once or after a delay. The pickup's weapon is drawn at
 * random from the configured names, minus those that the saved purchases already cover. If the top
 * purchase is saved, the marker spawns nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnBonusWeapon : MonoBehaviour
{
    public GameObject bonusCoin;
    public string[] weapons;
    public Shooter.SpawnPoint spawnPoint = Shooter.SpawnPoint.Point_E;
    public int _weaponTime = 50;
    public int spawnDelay;
    public float spawnPointXOffset;

    Vector3 bonusLaunchPoint;
    /// <summary>
    /// Keeps a second trigger contact from scheduling another spawn.
    /// </summary>
    bool notified;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!notified && col.tag == "MainCameraTrigger")
        {
            notified = true;

            if (spawnDelay > 0)
                Invoke("ProcessSpawnBonusWeapon", spawnDelay);
            else
               ProcessSpawnBonusWeapon();
        }
    }

    void ProcessSpawnBonusWeapon()
    {
        // With this purchase saved, no pickup is made at all and the marker is just removed.
        if (GameManager.Instance.savedData.Purchased4PlasmaBullet)
        {
            Destroy(this.gameObject);
            return;
        }

        List<string> weaponToSelectFrom = new List<string>();
        foreach (string weapon in weapons)
        {
            weaponToSelectFrom.Add(weapon);
        }

        if (GameManager.Instance.savedData.Purchased2ElectricBolt)
            weaponToSelectFrom.Remove("ELECTRICBOLT");

        // Owning the magma ball also drops the electric bolt, so a player who has it is offered
        // neither.
        if (GameManager.Instance.savedData.Purchased3MagmaBall)
        {
            if (weaponToSelectFrom.Contains("ELECTRICBOLT"))
                weaponToSelectFrom.Remove("ELECTRICBOLT");

            weaponToSelectFrom.Remove("MAGMABALL");
        }

        // The spawn point is found by the enum value's name. For example, Point_E looks up the
        // scene object named Point_E.
        bonusLaunchPoint = GameObject.Find(spawnPoint.ToString()).transform.position;

        if (spawnPointXOffset > 0)
            bonusLaunchPoint = new Vector3(bonusLaunchPoint.x + spawnPointXOffset, bonusLaunchPoint.y, 0);

        BonusWeapon coin = ((GameObject)Instantiate(bonusCoin, bonusLaunchPoint, Quaternion.identity)).GetComponent<BonusWeapon>();
        coin.weaponName = weaponToSelectFrom[Random.Range(0, weaponToSelectFrom.Count)];
        coin.weaponTime = _weaponTime;

        Destroy(this.gameObject);
    }
}
