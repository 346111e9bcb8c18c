/*
 * Spawns randomly rotated damage sprites scattered over the sender's area when a SpawnDamage
 * notification arrives. The data is text "size|count": size picks one of four inspector-filled
 * sprite arrays and count says how many copies to spawn. One copy appears at once, and each of the
 * rest appears through its own coroutine after a random delay of 0.01 to 0.35 seconds, so one hit
 * shows as a short burst.
 */
using UnityEngine;
using System.Collections;

public class DamageController : MonoBehaviour
{
    public GameObject[] SmallDamageSprite;
    public GameObject[] MediumDamageSprite;
    public GameObject[] LargeDamageSprite;
    public GameObject[] PlayerDamageSprite;
    /// <summary>
    /// Holds the sprite chosen for the latest hit; Start puts an empty object here, which stays in
    /// use until a size case matches.
    /// </summary>
    private GameObject damageObject;

    private Bounds bounds;

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SpawnDamage");

        damageObject = new GameObject();

    }

    void SpawnDamage(Notification note)
    {
        var values = ((string)note.data).Split('|');
        int numberValue = 0;
        // A count that fails to parse falls back to 4, so "Small|abc" spawns four sprites.
        int iterationTimes = int.TryParse(values[1], out numberValue) ? numberValue : 4;

        if (note.sender.gameObject.GetComponent<Renderer>() != null)
            this.bounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
        else
            bounds = new Bounds(note.sender.gameObject.transform.position, new Vector3(1f, 1f, 0));

        // A size other than these four leaves damageObject unchanged, so the previous hit's sprite
        // is reused.
        switch (values[0])
        {
            case "Small":
                numberValue = Random.Range(0, SmallDamageSprite.Length);
                damageObject = SmallDamageSprite[numberValue];
                break;

            case "Medium":
                numberValue = Random.Range(0, MediumDamageSprite.Length);
                damageObject = MediumDamageSprite[numberValue];
                break;

            case "Large":
                numberValue = Random.Range(0, LargeDamageSprite.Length);
                damageObject = LargeDamageSprite[numberValue];
                break;

            case "Player":
                numberValue = Random.Range(0, PlayerDamageSprite.Length);
                damageObject = PlayerDamageSprite[numberValue];
                break;
        }

        ProcessSpawnDamage(damageObject, bounds);
        // Starts at 1 because one copy was already spawned above; a count of 1 or less adds no
        // delayed copies.
        for (int i = 1; i < iterationTimes; i++)
        {
            StartCoroutine(StartSpawnDamage(damageObject, bounds));
        }

    }

    // The sprite and bounds are passed on, as the next hit overwrites the fields before the wait ends.
    private IEnumerator StartSpawnDamage(GameObject damageObject, Bounds bounds)
    {
        yield return new WaitForSeconds(Random.Range(0.01f, 0.35f));
        ProcessSpawnDamage(damageObject, bounds);
    }

    private void ProcessSpawnDamage(GameObject damageObject, Bounds bounds)
    {
        // Any angle about the z axis, so overlapping sprites look different.
        Quaternion spawnRotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
        Instantiate(damageObject, new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), 0), spawnRotation);
    }
}
