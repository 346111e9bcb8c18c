/*
 * Glides the object toward a clicked point on a tagged collider, with y flattened to 0, and stops
 * once it is within radius units. The anim flag lets only one Move coroutine run at a time. Clicks
 * during a move only update dist, and the first target is kept.
 */
using UnityEngine;
using System.Collections;

public class PPFXClickMoveSmooth : MonoBehaviour
{	
	float dist;
	bool anim;
	
	public float speed = 5.0f;
	public string tagName = "plane";
	float radius = 2;
	
	void Update () 
	{				
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
            {
                if(hit.collider.tag == tagName)
                {
					dist = Vector3.Distance(transform.position, hit.point);
					
					if(!anim)
					{
						anim = true;					
						StartCoroutine(Move(hit.point));
					}
    			}  
            }
		}
    }
	
	IEnumerator Move(Vector3 _newPos)
	{
		_newPos = new Vector3(_newPos.x, 0, _newPos.z);		
	
		// With the default radius of 2, a click 1.5 units away sets dist to 1.5, so the loop never
		// runs and anim is cleared at once.
		// The velocity carries over from frame to frame, and a higher speed means a shorter smoothing time.
		Vector3 velocity = Vector3.zero;
		while (dist > radius)
		{				
			float smoothTime = 1f / speed;
			
			transform.position = Vector3.SmoothDamp(transform.position, _newPos, ref velocity, smoothTime);
			dist = Vector3.Distance(transform.position, _newPos);
			
			yield return null;
		}
		
		anim = false;
	}
}
