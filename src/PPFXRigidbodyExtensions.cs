/*
 * Rigidbody extensions that add a simple radial push. The shorter overloads fill in a zero origin
 * offset and ForceMode.Force.
 */
using UnityEngine;
public static class PPFXRigidbodyExtensions
{
	public static void AddExplosionForce(this Rigidbody body, float explosionForce, Vector3 explosionRadiusCenter, float explosionRadius)
	{
		body.AddExplosionForce(explosionForce, explosionRadiusCenter, explosionRadius, new Vector3(0,0,0));
	}
	
	public static void AddExplosionForce(this Rigidbody body, float explosionForce, Vector3 explosionRadiusCenter, float explosionRadius, Vector3 explosionOriginPoint) 
	{
		body.AddExplosionForce(explosionForce, explosionRadiusCenter, explosionRadius, explosionOriginPoint, ForceMode.Force);
	}
	
	public static void AddExplosionForce(this Rigidbody body, float explosionForce, Vector3 explosionRadiusCenter, float explosionRadius, Vector3 explosionOriginPoint, ForceMode mode) 
	{
			// Bodies beyond the radius get nothing. The direction is not normalised, so the push
			// grows with distance instead of falling off.
			var dist = Vector3.Distance(body.transform.position, explosionRadiusCenter);
			if(dist <= explosionRadius)
			{
					// For example, a body at (4,0,0) with the centre at the origin, a zero offset
					// and force 10 gets (8,0,0).
					var dir = (body.transform.position - ( explosionRadiusCenter + explosionOriginPoint));
					body.AddForce(dir * (explosionForce / 5f), mode	);
			}
 
	}
}
