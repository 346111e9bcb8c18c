/*
 * Pushes nearby rigidbodies away once, delay seconds after Start. Colliders are collected within
 * radius at Start, so bodies that enter later are skipped. Each body gets an impulse through the
 * extension AddExplosionForce, offset by a random integer vector of -3 to 2 per axis.
 */
using UnityEngine;
using System.Collections;

public class PPFXPhysicForce : MonoBehaviour 
{
	Collider[] colliders;
	
	public float radius = 10.0f;
    public float force = 10.0f;
	public float delay = 0.2f;
	
	void Start () 
	{
		colliders = Physics.OverlapSphere(transform.position, radius);
		
		StartCoroutine(Explode());
	}
	
	IEnumerator Explode()
	{
		yield return new WaitForSeconds(delay);
		
		for (int i = 0; i < colliders.Length; i++) 
		{
            Rigidbody _rb = colliders[i].GetComponent<Rigidbody>();
			
            if (_rb != null)
			{
				colliders[i].GetComponent<Rigidbody>().AddExplosionForce(force, transform.position, radius, new Vector3 (Random.Range(-3,3), Random.Range(-3,3), Random.Range(-3,3)), ForceMode.Impulse);				
			}
		}
		
		yield return null;
	}
}
