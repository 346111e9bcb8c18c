/*
 * Destroys its own object once time seconds have passed since Start, using a coroutine delay.
 */
using UnityEngine;
using System.Collections;

public class PPFXCountdownDestruct : MonoBehaviour 
{
	public float time;
	
	void Start () 
	{
		StartCoroutine(StartCountdown());
	}
	
	IEnumerator StartCountdown()
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}	
}
