/*
 * Spawns a copy of a prefab wherever a click or touch ray hits a collider with the chosen tag,
 * with the point flattened onto the y = 0 plane. Every copy is parented under one shared container
 * made in Start, which is rebuilt if it has been destroyed.
 */
using UnityEngine;

public class PPFXSpawnOnClick : MonoBehaviour 
{	
	public GameObject inst;
	public string tagName;
	GameObject container;
	
	void Start()
	{
		container = new GameObject();
			container.name = "_Container";
	}
	
	void Update () 
	{	
		if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
		{	
			Ray ray;
			if(Application.platform == RuntimePlatform.Android)
			{
				 ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			}
			else
			{
				 ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit))
            {
                // A hotControl of zero means no immediate-mode GUI control holds the pointer. A
                // held touch passes the outer check on every frame, not only the first.
                if(GUIUtility.hotControl == 0 && hit.collider.tag == tagName && inst != null)
                {                	
					Vector3 pos = new Vector3(hit.point.x, 0, hit.point.z);
					
					GameObject obj = Instantiate(inst, pos, inst.transform.rotation) as GameObject;
					
					if(container != null)
					{
						obj.transform.parent = container.transform;
					}
					else
					{
						container = new GameObject();
						container.name = "_Container";
						
						obj.transform.parent = container.transform;
					}
    			}  
            }						
		}		
    }
}
