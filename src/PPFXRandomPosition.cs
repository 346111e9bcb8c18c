/*
 * Sways the object along its local x and/or y axis each frame by a sine of time. The amplitude and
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
	Transform target;
	
	void Start () 
	{
		target = transform;
		amp = Random.Range(amplitude.x, amplitude.y);
		turb = Random.Range(turbulence.x, turbulence.y);
	}
	
	void Update () 
	{
		if(xAxis)
		{
			transform.Translate(Vector3.right * Mathf.Sin(turb * Time.time) * amp);
		}
		
		if(yAxis)
		{
			transform.Translate(Vector3.up * Mathf.Sin(turb *Time.time) * amp);	
		}
		
		transform.LookAt(target.transform.position);
	}
}
