/*
 * Fades the light's intensity linearly from 1 to 0 over fadeTime seconds, one step per frame,
 * starting at Start.
 */
using UnityEngine;
using System.Collections;

public class PPFXLightFlare : MonoBehaviour 
{
	public Light li;
	public float fadeTime;
	float t;
	
	void Start ()
	{		
		StartCoroutine(Fade());
	}
	
	IEnumerator Fade()
	{
		t = 0;
		while (t < fadeTime)
		{
			t += Time.deltaTime;	
			li.intensity = Mathf.Lerp(1.0f, 0.0f, t/fadeTime);		
			yield return null;
		}
	}
}
