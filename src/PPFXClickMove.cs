/*
 * Moves the object at a constant speed toward the last point clicked on a collider with the given
 * tag. Until a click lands, the target is its own start position, so it stays put.
 */
using UnityEngine;

public class PPFXClickMove : MonoBehaviour 
{	
	public float speed = 5.0f;
	public string tagName = "plane";
	
	Vector3 pos = new Vector3(0, 0, 0);

	void Start () 
	{
		pos = transform.position;		
	}
	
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
					pos = hit.point;					
    			}  
            }
		}
		
		float step = speed * Time.deltaTime;
		transform.position = Vector3.MoveTowards(transform.position, pos, step);
    }
}
