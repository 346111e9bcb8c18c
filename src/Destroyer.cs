/*
 * Destroys its object after time seconds when time is positive, and otherwise only through
 * DestroyObject.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

    public float time;
	
	void Start () {
        if (time > 0) {
            Destroy(gameObject, time);
        }
	}
    
    void DestroyObject() {
        Destroy(gameObject);
    }

}
