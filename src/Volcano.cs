/*
 * An enemy that glides from its spawn to an offset engage point, then sprays bullets at random
 * angles until it removes itself. FixedUpdate lerps toward engageLocation while in WaitingToLerp;
 * within 0.3 units it switches to Engaged and schedules Engage two seconds later. Engage starts
 * the endless Shoot coroutine and schedules DestroyMe after autoDestroyTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shooter;

public class Volcano : EnemyLerpBase
{
	public Rigidbody2D bullet;
	public GameObject bulletLaunchPoint;
	public float shootRate = 0.5f;
	public float angleMin = 45f;
	public float angleMax = 135f;
	public float minForce = 10f;
	public float maxForce = 25f;
	public float autoDestroyTime = 20f;
	
	// Use this for initialization
	void Start ()
	{
		// A zero lerp speed falls back to the base speed.
		if ( initialLerpSpeed == 0 )
			initialLerpSpeed = speed;
		
		engageLocation = new Vector3( transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0 );
	}

	protected override void FixedUpdate ()
	{
		// While paused, FixedUpdate returns before the base update runs.
		if( GameManager.Instance.IsPaused ) {
			return;
		}

		base.FixedUpdate ();

		if ( enemyMode == Shooter.EnemyMode.WaitingToLerp ) {
			// Each step closes a fixed share of the remaining distance, so the approach slows down
			// and never lands exactly, hence the 0.3 threshold.
			transform.position = Vector2.Lerp( transform.position, engageLocation, initialLerpSpeed * Time.deltaTime );
			
			if ( Vector2.Distance( transform.position, engageLocation ) < 0.3f ) {
				enemyMode = Shooter.EnemyMode.Engaged;
				Invoke( "Engage", 2 );
			}
		}	
	}
	
	void Engage() {
		// The death message is posted only when one is configured.
		if ( waitForDeathMessage != string.Empty ) {
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
		}
		StartCoroutine( "Shoot" );
		Invoke( "DestroyMe", autoDestroyTime );
	}
	
	IEnumerator Shoot() {
		while ( true ) {
			
			// The default 45 to 135 degree range keeps shots within 45 degrees of straight up.
			float rotation = UnityEngine.Random.Range( angleMin, angleMax );
			float force = UnityEngine.Random.Range( minForce, maxForce );
			
			float radian = rotation * Mathf.PI / 180;
			
			// The direction has length 25 before the random force multiplies it, so defaults give
			// a push of 250 to 625.
			Vector2 bulletForce = new Vector2( Mathf.Cos( radian ), Mathf.Sin( radian )) * 25;
			
			Rigidbody2D bulletInstance = (Rigidbody2D)Instantiate( bullet, bulletLaunchPoint.transform.position, Quaternion.identity );
			
			bulletInstance.AddForce(bulletForce * force);
			yield return new WaitForSeconds( shootRate );
		}
	}
	
	void DestroyMe() {
		Die ();
	}
}
