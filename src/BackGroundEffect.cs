/*
 * Background effect that can rotate itself on z at Start. It then either destroys itself after
 * destroyTime, or waits for a ReleaseDeathMessage notification whose data text equals
 * deathMessage, the notification EnemyBase.Die posts with an enemy's releaseDeathMessage.
 */
using UnityEngine;

public class BackGroundEffect : MonoBehaviour {

	public enum DestroyType
	{
		AfterTime,
		ByDeathMessage
	}
	
	public DestroyType destroyType = DestroyType.AfterTime;
	public bool randomRotation = false;
	public float rotation = 0.0f;
	public float destroyTime = 1f;
	public string deathMessage = string.Empty;

	void Start () 
	{
		if(randomRotation)
		{
			rotation = Random.Range(0,360);
		}

		if(rotation != 0)transform.rotation = Quaternion.Euler(0,0,rotation); 

		if(destroyType == DestroyType.ByDeathMessage)
		{
			NotificationCenter.DefaultCenter().AddObserver(this, "ReleaseDeathMessage");
		}else
		{
			Destroy(gameObject, destroyTime);
		}
	}

	private void ReleaseDeathMessage(Notification note)
	{
		if(note.data != null && note.data.ToString() == deathMessage)  
		{		
			Destroy(gameObject);
		}
	}
}
