/*
 * Bobs the object up and down around its starting height with a sine wave while x and z stay put.
 */
using UnityEngine;
using Shooter;

public class Turret : MonoBehaviour
{

	public Vector2 randomSpeedRange;
	public float speed;
	public Vector2 randomAmplitudeRange;
	public float amplitude;

	private Vector3 startPos;

	private bool isFloating;

	void Awake() {
		// A zero speed or amplitude means pick one at random within the given range, e.g. (1, 3)
		// gives a value from 1 to 3.
		if ( speed == 0)
			speed = UnityEngine.Random.Range (randomSpeedRange.x, randomSpeedRange.y);
		if ( amplitude == 0)
			amplitude = UnityEngine.Random.Range (randomAmplitudeRange.x, randomAmplitudeRange.y);
	}

	public void Reset() {
		transform.position = startPos;
	}

	void Start () {
		startPos = transform.position;

		StartFloat ();
	}

	void StartFloat() {
		isFloating = true;
	}

	// Update is called once per frame
	void Update () {
		if ( isFloating ) {
			// Using Time.time keeps all turrets on one clock; amplitude 0.5 keeps y within 0.5 of
			// the start height.
			transform.position = new Vector3 (transform.position.x, startPos.y + amplitude * Mathf.Sin (speed * Time.time), transform.position.z);
		}
	}
}
