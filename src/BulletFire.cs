/*
 * Spawned effect that sets itself up once in Start: an optional z rotation, timed
 * self-destruction, a coroutine that hops it to random points around its spawn spot, and
 * reparenting. Each step is skipped while its field is zero or null.
 */
using UnityEngine;
using System.Collections;

public class BulletFire : MonoBehaviour {

	public GameObject bulletFire;
    public Transform bulletFireLocation;

    public float rotation;
    public float autoDestroyTime;

    public float locationChangeTime;
    public float xBoundDistance;
    public float yBoundDistance;
    Vector2 startLocation;
    public GameObject parent;

	void Start () {
        if (rotation != 0) {
            transform.rotation = Quaternion.Euler(0, 0, rotation);
        }

        if (autoDestroyTime > 0) {
            Destroy(gameObject, autoDestroyTime);
        }

        if (locationChangeTime > 0) {
            startLocation = transform.position;
            StartCoroutine("ChangeLocation");
        }

        if (parent != null) {
            transform.parent = parent.transform;
        }
    }

    IEnumerator ChangeLocation() {
         while (true) {
            // A start of (2,1) with bounds of 0.5 lands x in 1.5–2.5 and y in 0.5–1.5, and the
            // two-argument Vector3 sets z to 0.
            transform.position = new Vector3(Random.Range(startLocation.x - xBoundDistance, startLocation.x + xBoundDistance),
                                             Random.Range(startLocation.y - yBoundDistance, startLocation.y + yBoundDistance));
	        yield return new WaitForSeconds(locationChangeTime); 
	    }  
    }

    public void Destroy() {
        Destroy(gameObject);
    }
}
