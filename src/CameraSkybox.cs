/*
 * Turns the object about its up axis by rotateSpeed degrees per physics step. Every switchTime
 * seconds it tilts that axis by raising z a little each step. Once z passes 0.4, after 800 steps
 * of 0.0005, it resets and the timer restarts.
 */
using UnityEngine;

public class CameraSkybox : MonoBehaviour {

	public float rotateSpeed			= 0.15f;
	public float switchTime				= 10f;
	private float lastSwitchTime		= -10f;
	
	private Vector3 axis;
	private float zRotation;

	private bool updateZRotation		= false;
	private bool facingRight			= true;

	void Start () {

		lastSwitchTime						= Time.time;		
		
	}
	
	void FixedUpdate () {
	
		//Useful for the rotation to the side the program is switching to
		if(updateZRotation)
		{
			zRotation += 0.0005f;				
			
			if(zRotation > 0.4f)
			{
				
				updateZRotation = false;
				
				zRotation = 0f;
				
				lastSwitchTime = Time.time;
				
			}
		}else
		{
			zRotation = 0f;
			
			if((Time.time) > (lastSwitchTime + switchTime)){updateZRotation = true;}
		}		
		
		axis = new Vector3(transform.up.x, transform.up.y, transform.up.z + zRotation);
		
		transform.RotateAround(transform.position, axis, (facingRight)? rotateSpeed: -rotateSpeed);
				
	}
}
