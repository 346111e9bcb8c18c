/*
 * Boss that glides to an engage point, then runs two attack loops as coroutines. The front loop
 * waits nextBulletWaitTime and fires one of two patterns. It then relies on that pattern's
 * FireComplete callback to start the next wait, so the loop continues only when the pattern
 * reports completion. The meteor loop fires every 3 seconds after a 6-second delay and uses no
 * callback. FixedUpdate also checks HP each step and calls Die once it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBossDragonHead : EnemyBossBase 
{
	protected Animator anim;
	private ShootBullets shootBullets1;
	private ShootBullets2 shootBullets2;
	private ShootBullets3 shootBullets3;
	private ShootBullets4 shootBullets4;
	protected Vector3 engageLocation;
	private float nextBulletWaitTime = 3;
	public Shooter.EnemyMode enemyMode;
	private bool suppressHPDuringInitialLerp = true;
	
	// Use this for initialization
	void Start () 
	{
		if (initialLerpSpeed == 0)
		{
			initialLerpSpeed = speed;
		}
		
        engageLocation = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		
		shootBullets1 = gameObject.GetComponent<ShootBullets>();
		shootBullets1.FireComplete = Shoot1Complete;
		shootBullets2 = gameObject.GetComponent<ShootBullets2>();
		shootBullets2.FireComplete = Shoot2Complete;
		shootBullets3 = gameObject.GetComponent<ShootBullets3>();
		anim = GetComponent<Animator>();
	}
	
	protected override void FixedUpdate () 
	{
		if (GameManager.Instance.IsPaused)
		{
			return;	
		}
			
		// Engage sets Engaged, so this branch stops after the first step within 0.1 units.
		if (enemyMode == Shooter.EnemyMode.Starting)
		{
			transform.position = Vector2.Lerp(transform.position, engageLocation, initialLerpSpeed * Time.deltaTime);	
			if (Vector2.Distance (transform.position, engageLocation) < 0.1f)
			{
				Engage ();
			}
		}
				
		if (HP <= 0 && !dead)
		{
			Die ();	
		}
	}
	
	void Engage()
	{
		enemyMode = Shooter.EnemyMode.Engaged;

		if (waitForDeathMessage != string.Empty)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
		}
		
		StartCoroutine ("ShootFront");
		StartCoroutine("ShootMeteor");
	}
	
	IEnumerator ShootFront()
	{
		yield return new WaitForSeconds(nextBulletWaitTime);
				
		if (Helper.GetZeroOrOne() == 0)
		{
			shootBullets1.Shoot(false);	
		}
		else
		{
			shootBullets2.Shoot(false);		
		}
		
		anim.SetTrigger ("Shoot");
	}
	
	void Shoot1Complete()
	{
		anim.SetTrigger ("Idle");
		nextBulletWaitTime = 3;
		
		StartCoroutine ("ShootFront");
	}
	
	void Shoot2Complete()
	{
		// The Idle trigger lags 1.5 seconds here, while the next front shot waits 3 seconds.
		StartCoroutine ("SetIdleAfterSecond");
		nextBulletWaitTime = 3;
		
		StartCoroutine ("ShootFront");
	}
	
	IEnumerator SetIdleAfterSecond()
	{
		yield return new WaitForSeconds(1.5f);
		anim.SetTrigger ("Idle");
	}
	
	IEnumerator ShootMeteor()
	{
		yield return new WaitForSeconds(6);
		while (true)
		{
			shootBullets3.Shoot(false);		
			yield return new WaitForSeconds(3);
		}
	}
	
	protected override void OnTriggerEnter2D(Collider2D col)
	{
		switch (col.tag)
		{
		case "Bullet":
			// The bullet is consumed and ApplyDamage runs on every hit, but HP only drops once
			// Starting ends, because suppressHPDuringInitialLerp starts true and nothing here
			// clears it.
			Destroy (col.transform.gameObject);
			ApplyDamage();
			if (enemyMode != Shooter.EnemyMode.Starting)
			{
				HP -= Gun.bulletPower;
			}
			else if (!suppressHPDuringInitialLerp)
			{
				HP -= Gun.bulletPower;
			}
			 break;
		case "Missile":
			// Posts the missile's position with ProcessMissileExplosion before the missile is
			// destroyed.
			NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
			Destroy (col.transform.gameObject);
			ApplyDamage();
			if (enemyMode != Shooter.EnemyMode.Starting)
			{
				HP -= Gun.missilePower;
			}
			else if (!suppressHPDuringInitialLerp)
			{
				HP -= Gun.missilePower;
			}
			break;
		}
	}
}
