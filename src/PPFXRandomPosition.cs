/*
 * Sways the object along its local x and/or y axis, a sine of time away from where it started. The amplitude and
 * frequency are picked once at Start from the given min–max ranges.
 */
using UnityEngine;

public class PPFXRandomPosition : MonoBehaviour 
{
	public Vector2 amplitude;
	public Vector2 turbulence;
	public bool xAxis;
	public bool yAxis;
	
	float amp;
	float turb;
	float offset;	// the sway applied so far, so each frame moves only by its change
	Transform target;
	
	void Start () 
	{
		target = transform;
		amp = Random.Range(amplitude.x, amplitude.y);
		turb = Random.Range(turbulence.x, turbulence.y);
	}
	
	void Update () 
	{
		float step = Mathf.Sin(turb * Time.time) * amp - offset;
		offset += step;
		if(xAxis)
		{
			transform.Translate(Vector3.right * step);
		}
		
		if(yAxis)
		{
			transform.Translate(Vector3.up * step);	
		}
		
		transform.LookAt(target.position);
	}
}
