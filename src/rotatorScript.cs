/*
 * Spins the object 75 degrees per second about each of its own x, y and z axes.
 */
using UnityEngine;

public class rotatorScript : MonoBehaviour {
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
		transform.Rotate(new Vector3(75f*Time.deltaTime,75f*Time.deltaTime,75f*Time.deltaTime));
	
	}
}
