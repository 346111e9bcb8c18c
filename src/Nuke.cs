/*
 * Eases the nuke xDistance to the right. Within 0.1 of that spot it hides its sprite, spawns the
 * explosion, posts a Nuke sound notification and damages every INukable, now and again a second
 * later. After 2 seconds it resets the player's sorting layer and removes itself.
 */
using UnityEngine;
using System.Linq;

public class Nuke : MonoBehaviour {

    public float speed = 4;
    public float xDistance = 7;
    public GameObject nukeExplosion;

    Vector2 destination;
    bool firedExplosion;


    void Start()
    {
        destination = new Vector2(transform.position.x+xDistance, transform.position.y);
    }

	void FixedUpdate ()
    {

        if (!firedExplosion)
        {
            // At speed 4 and a 0.02 step, Lerp closes 8 percent of the gap and never quite
            // arrives, so arrival is judged by the 0.1 threshold.
            transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * speed);
            if (Vector2.Distance(transform.position, destination) < 0.1f)
            {
                firedExplosion = true;
                GetComponent<SpriteRenderer>().enabled = false;
                Instantiate(nukeExplosion, transform.position, Quaternion.identity);
                NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.Nuke));
                KillEnemies();
                Invoke("KillEnemies", 1);
                Invoke("CleanUpSelf", 2);
            }
        }
	}

    private void KillEnemies()
    {
        FindObjectsOfType<MonoBehaviour>()
            .OfType<INukable>()
            .ToList()
            .ForEach(t => { t.ApplyNukeDamage(); });
    }

    private void CleanUpSelf()
    {
        GameObject objPlayer = GameObject.FindGameObjectWithTag("Player");
        objPlayer.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
        Destroy(gameObject);
    }
}
