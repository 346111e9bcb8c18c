/*
 * Spawns the bulletFire prefab at bulletFireLocation and copies its own settings onto the new
 * BulletFire component, so one configured object can fire many effects. Only non-default values
 * are copied, and otherwise the prefab's own values stay in place.
 */
using UnityEngine;

public class BulletFireDisplay : MonoBehaviour {

	public GameObject bulletFire;
    public Transform bulletFireLocation;

    public float rotation;
    public float autoDestroyTime;

    public float locationChangeTime;
    public float xBoundDistance;
    public float yBoundDistance;
    Vector2 startLocation;
    public GameObject parent;

	public void Display () {
		  
		Quaternion rotationAngle;
        if (rotation == 0) {
			rotationAngle = Quaternion.identity;
		}
        else {
			rotationAngle = Quaternion.Euler(0, 0, rotation);
		}
        // Fields set right after Instantiate are already in place when the new object's Start
        // runs, and Start is where BulletFire reads them.
        GameObject bulletFireObject = Instantiate(bulletFire, bulletFireLocation.position, rotationAngle) as GameObject;
        BulletFire bulletFireComponent = bulletFireObject.GetComponent<BulletFire>();
        // following logic replicates Start in class BulletFire
        if (rotation != 0) {
			bulletFireComponent.rotation = rotation;
		}

        if (autoDestroyTime > 0) {
			bulletFireComponent.autoDestroyTime = autoDestroyTime;
		}

        if (locationChangeTime > 0) {
			bulletFireComponent.locationChangeTime = locationChangeTime;
			bulletFireComponent.xBoundDistance = xBoundDistance;
			bulletFireComponent.yBoundDistance = yBoundDistance;
		}

        if (parent != null) {
            bulletFireComponent.parent = parent;
        }
    }
}
