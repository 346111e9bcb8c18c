/*
 * Controls a beam that can sweep from initialAngle toward rotationAngle and destroys itself on
 * reaching it. It damages the player at most once through a notification and removes bullets and
 * missiles it touches. Its collider is switched on at once or after damageDelay, and off again at
 * killColliderAtTime.
 */
using UnityEngine;

public class EnergyBeam : MonoBehaviour 
{

	public float initialAngle;
	public float rotationAngle;
	public float speed = 0.5f;
	Quaternion targetRotation = Quaternion.identity;
	public float autoDestroyTime;
	public float damageToPlayerOnCollide = 50.0f;
	public bool absorbBullets = true;
	private bool appliedDamage;
	public float damageDelay;
	public float killColliderAtTime;
	
	// Use this for initialization
	void Start () 
	{

		if (initialAngle != 0f)
			transform.rotation = Quaternion.Euler(0, 0, initialAngle);
		// If only initialAngle is set, targetRotation stays identity, so the beam sweeps back
		// toward zero degrees.
		if (rotationAngle != 0f)
			targetRotation = Quaternion.AngleAxis(rotationAngle, Vector3.forward);

		if (autoDestroyTime > 0)
			Destroy(this.gameObject, autoDestroyTime);

		if (damageDelay == 0)
			GetComponent<BoxCollider2D>().enabled = true;
		else
			Invoke("SetOkToApplyDamage", damageDelay);

		if (killColliderAtTime > 0)
			Invoke("KillCollider", killColliderAtTime);
	}

	void SetOkToApplyDamage()
	{
		GetComponent<BoxCollider2D>().enabled = true;
	}

	void KillCollider()
	{
		GetComponent<BoxCollider2D>().enabled = false;
	}

	void FixedUpdate () 
	{
		if (initialAngle == 0 && rotationAngle == 0)
			return;

		// Each step eases by Time.deltaTime * speed of the remaining angle, so the sweep slows as
		// it closes.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * speed);

		if (Quaternion.Angle(transform.rotation, targetRotation) < 7) // 7 is a magic number
			Destroy(this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D col) 
	{
		if (!appliedDamage && col.tag == "Player")
		{
			appliedDamage = true;
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayerCollision", -damageToPlayerOnCollide);
		}
		if (absorbBullets && col.tag == "Bullet" || col.tag == "Missile")
		{
			if (col.tag == "Missile")
				NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);

			Destroy (col.transform.gameObject);
		}
	}
}
