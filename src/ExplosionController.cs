/*
 * Plays explosion effects and sounds for three notifications. ProcessExplosion picks a prefab by a
 * type name in the data and places it at the sender. ProcessMissileExplosion places one at a
 * Vector3 from the data, and ProcessExplosionAtLocation reads a type and position from a
 * LocationExplosion. Each effect is a random entry from the inspector array for its type, paired
 * with a random clip from the small, medium or large sound arrays. The large types start
 * RenderLargeExplosions, which chains large blasts half a second apart over the sender's bounds,
 * and every sound goes through this object's one AudioSource.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ExplosionController : MonoBehaviour
{
    public GameObject[] smallExplosions;
    public GameObject[] blueSmall;

    public GameObject[] mediumExplosions;
    public GameObject[] blueMedium;
    public GameObject[] greenMedium;
    public GameObject[] fireMedium;

    /// <summary>
    /// Used by the Large, Large3 and Boss chains and by the "Large" type of
    /// ProcessExplosionAtLocation.
    /// </summary>
    public GameObject[] largeExplosions;
    public GameObject[] blueLarge;
    public GameObject[] orangeLarge;

    public GameObject[] vertical;

    /// <summary>
    /// Scratch index reused by every handler and by the coroutine; it carries nothing from one call
    /// to the next.
    /// </summary>
    private int entry;

    /// <summary>
    /// Blast count for the next chain; each large case sets it before starting the coroutine, which
    /// receives its own copy.
    /// </summary>
    private int noOfLarge = 3;

    /// <summary>
    /// Last spawned instance, kept so the small types can rescale it.
    /// </summary>
    private GameObject obj;

    private int exploEntry;
    /// <summary>
    /// Clips are drawn by Random.Range over the array length, so each array needs at least one clip
    /// for the types that use it.
    /// </summary>
    public AudioClip[] acSmallExp;
    public AudioClip[] acMediumExp;
    public AudioClip[] acLargeExp;

    /// <summary>
    /// Captured from the sender just before a chain starts and passed by value to the coroutine.
    /// </summary>
    private Vector2 senderPosition;

    private Bounds bounds;

    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessExplosion");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMissileExplosion");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessExplosionAtLocation");
        // Requires an AudioSource on the same GameObject.
        audioSource = GetComponent<AudioSource>();
        // The saved setting is divided by 100 to give the source's volume; a setting of 75 gives
        // 0.75.
        audioSource.volume = GameManager.Instance.savedData.FXVolume / 100f;
    }

    void TestExplode()
    {

    }

    void ProcessExplosion(Notification note)
    {
        // The data's text form selects the type; a name that matches no case plays nothing.
        switch (note.data.ToString())
        {
            #region medium
            case "Medium":
                {
                    entry = Random.Range(0, mediumExplosions.Length);
                    Instantiate(mediumExplosions[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
                }
                break;
            #endregion
            #region small
            case "Small":
                {
                    entry = Random.Range(0, smallExplosions.Length);
                    obj = Instantiate(smallExplosions[entry], note.sender.transform.position, Quaternion.identity) as GameObject;
                    // Small effects are enlarged 1.5 times in x and y, with z left at 1.
                    obj.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                    audioSource.PlayOneShot(acSmallExp[Random.Range(0, acSmallExp.Length)]);
                }
                break;
            #endregion
            #region large
            case "Large":
                {
                    // A chain of one: a single large blast at the sender's position and none
                    // inside its bounds.
                    noOfLarge = 1;
                    senderPosition = note.sender.transform.position;
                    // The sender must have a Renderer, since its bounds give the area for any
                    // follow-up blasts.
                    bounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
                    StartCoroutine(RenderLargeExplosions(noOfLarge, senderPosition, bounds));
                }
                break;
            #endregion
            #region large3
            case "Large3":
                {
                    // Three blasts: at the sender at once, then at random points in its bounds
                    // after 0.5 and 1.0 seconds.
                    noOfLarge = 3;
                    senderPosition = note.sender.transform.position;
                    bounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
                    StartCoroutine(RenderLargeExplosions(noOfLarge, senderPosition, bounds));
                }
                break;
            #endregion
            #region blueSmall
            case "BlueSmall":
                {
                    entry = Random.Range(0, blueSmall.Length);
                    obj = Instantiate(blueSmall[entry], note.sender.transform.position, Quaternion.identity) as GameObject;
                    obj.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                    audioSource.PlayOneShot(acSmallExp[Random.Range(0, acSmallExp.Length)]);
                }
                break;
            #endregion
            #region BlueMedium
            case "BlueMedium":
                {
                    entry = Random.Range(0, blueMedium.Length);
                    Instantiate(blueMedium[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
                }
                break;
            #endregion
            #region BlueLarge
            case "BlueLarge":
                {
                    entry = Random.Range(0, blueLarge.Length);
                    Instantiate(blueLarge[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acLargeExp[Random.Range(0, acLargeExp.Length)]);
                }
                break;
            #endregion
            #region GreenMedium
            case "GreenMedium":
                {
                    entry = Random.Range(0, greenMedium.Length);
                    Instantiate(greenMedium[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
                }
                break;
            #endregion
            #region OrangeMedium
            case "OrangeMedium":
                {
                    // This type draws from the fireMedium array.
                    entry = Random.Range(0, fireMedium.Length);
                    Instantiate(fireMedium[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
                }
                break;
            #endregion
            #region OrangeLarge
            case "OrangeLarge":
                {
                    entry = Random.Range(0, orangeLarge.Length);
                    Instantiate(orangeLarge[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acLargeExp[Random.Range(0, acLargeExp.Length)]);
                }
                break;
            #endregion
            #region Vertical
            case "Vertical":
                {
                    entry = Random.Range(0, vertical.Length);
                    Instantiate(vertical[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acLargeExp[Random.Range(0, acLargeExp.Length)]);
                }
                break;
            #endregion
            #region Boss
            case "Boss":
                {
                    // An orange blast at once with a medium sound, then a chain of eight large
                    // blasts from 0 to 3.5 seconds, so nine effects in all.
                    entry = Random.Range(0, orangeLarge.Length);
                    Instantiate(orangeLarge[entry], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
                    noOfLarge = 8;
                    senderPosition = note.sender.transform.position;
                    bounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
                    StartCoroutine(RenderLargeExplosions(noOfLarge, senderPosition, bounds));
                }
                break;
            #endregion
            case "Missile":
                {
                    // Uses the first blue small prefab every time, paired with a medium sound
                    // rather than a small one.
                    Instantiate(blueSmall[0], note.sender.transform.position, Quaternion.identity);
                    audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);

                }
                break;
        }
    }

    void ProcessMissileExplosion(Notification note)
    {
        // The data must be a boxed Vector3, since the cast unboxes it.
        Instantiate(blueSmall[0], (Vector3)note.data, Quaternion.identity);
        audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
    }

    void ProcessExplosionAtLocation(Notification note)
    {
        LocationExplosion explosion = note.data as LocationExplosion;
        // The explosion field's text form picks the type; anything other than "Large" or
        // "BlueLarge" gets a medium blast and sound.
        if (explosion.explosion.ToString() == "Large")
        {
            entry = Random.Range(0, largeExplosions.Length);
            Instantiate(largeExplosions[entry], explosion.location, Quaternion.identity);
            audioSource.PlayOneShot(acLargeExp[Random.Range(0, acLargeExp.Length)]);
        }
        else if (explosion.explosion.ToString() == "BlueLarge")
        {
            entry = Random.Range(0, blueLarge.Length);
            Instantiate(blueLarge[entry], explosion.location, Quaternion.identity);
            audioSource.PlayOneShot(acLargeExp[Random.Range(0, acLargeExp.Length)]);
        }

        else
        {
            entry = Random.Range(0, mediumExplosions.Length);
            Instantiate(mediumExplosions[entry], explosion.location, Quaternion.identity);
            audioSource.PlayOneShot(acMediumExp[Random.Range(0, acMediumExp.Length)]);
        }

    }

    // Takes its own count, position and bounds, as the next large explosion overwrites the fields.
    private IEnumerator RenderLargeExplosions(int noOfLarge, Vector2 senderPosition, Bounds bounds)
    {
        var count = 0;
        // Runs noOfLarge times: count 0 uses the sender's position, later counts a random x and y
        // inside bounds. With 3, blasts come at 0, 0.5 and 1.0 seconds and the coroutine ends at
        // 1.5.
        while (count <= (noOfLarge - 1))
        {
            Vector2 renderPosition;
            if (count == 0)
            {
                renderPosition = senderPosition;
            }
            else
            {
                renderPosition = new Vector2(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y));
            }
            entry = Random.Range(0, largeExplosions.Length);
            // The Vector2 converts to a Vector3 with z 0.
            obj = Instantiate(largeExplosions[entry], renderPosition, Quaternion.identity) as GameObject;
            audioSource.PlayOneShot(acLargeExp[Random.Range(0, acLargeExp.Length)]);
            // Waiting after each blast spaces them 0.5 seconds apart; as a Unity coroutine, the
            // chain stops if this object is destroyed or deactivated.
            yield return new WaitForSeconds(0.5f);
            count++;
        }
    }
}
