/*
 * Destroys a non-looping particle object once its last particle can have expired, after duration
 * plus start lifetime; for example, 2 s + 1 s gives 3 s.
 */
using UnityEngine;

public class PPFXAutodestruct : MonoBehaviour 
{
	ParticleSystem ps;

	void Start () 
	{
		ps = GetComponent<ParticleSystem>();
		
		if(ps && !ps.loop)
		{
			Destroy(gameObject, ps.duration + ps.startLifetime);		
		}
	}
	
	public void DestroyPSystem(GameObject _ps)
	{
		ParticleSystem ps = _ps.GetComponent<ParticleSystem>();
		
		Destroy(_ps, ps.duration + ps.startLifetime);
	}
}
