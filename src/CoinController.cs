/*
 * Spawns coin prefabs inside the area of an object that posts a SpawnCoins notification carrying
 * an integer count. A count of one is throttled: only every third such request can yield a coin,
 * and only if two seconds have passed since the last throttled coin. Any other count spawns that
 * many coins at once. The area is the sender's renderer bounds, or a 1 by 1 box centred on the
 * sender if it has none.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{
    public GameObject coin;

    private Bounds bounds;

    private int coinsDone = 0;

    /// <summary>
    /// Starts ten seconds in the past so the first eligible single-coin request passes the
    /// two-second gate at once.
    /// </summary>
    private float lastCoinTime = -10f;

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SpawnCoins");
    }

    void SpawnCoins(Notification note)
    {
        int spawnCoinsNumber = (int)note.data;
        if (spawnCoinsNumber == 1)
        {
            coinsDone++;
            // With requests 1, 2 and 3, only the third can spawn; if it falls inside the
            // two-second window it is skipped and the next chance is the sixth.
            if (coinsDone % 3 == 0 && Time.time > lastCoinTime + 2.0f)
            {
                if (note.sender.gameObject.GetComponent<Renderer>() != null)
                    bounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
                else
                    bounds = new Bounds(note.sender.gameObject.transform.position, new Vector3(1f, 1f, 0f));
                lastCoinTime = Time.time;
                Instantiate(coin, new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), 0), Quaternion.identity);
            }
        }
        else
        {
            if (note.sender.gameObject.GetComponent<Renderer>() != null)
                bounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
            else
                bounds = new Bounds(note.sender.gameObject.transform.position, new Vector3(1f, 1f, 0f));
            // Zero or a negative count runs no iterations.
            for (int i = 0; i < spawnCoinsNumber; i++)
            {
                Instantiate(coin, new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y), 0), Quaternion.identity);
            }
        }
    }

    void SpawnCoinsAbove(Notification note)
    {
        // Data is text "count|offset"; "3|2" spawns three coins in the sender's bounds shifted up
        // two units, and the sender needs a Renderer.
        int spawnCoinsNumber = int.Parse(note.data.ToString().Split('|')[0]);
        float offset = int.Parse(note.data.ToString().Split('|')[1]);
        Bounds senderBounds = note.sender.gameObject.GetComponent<Renderer>().bounds;
        for (int i = 0; i < spawnCoinsNumber; i++)
        {
            Instantiate(coin, new Vector3(Random.Range(senderBounds.min.x, senderBounds.max.x), Random.Range(senderBounds.min.y + offset, senderBounds.max.y + offset), 0), Quaternion.identity);
        }
    }
}
