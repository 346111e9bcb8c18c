/*
 * Base for enemies that lerp into place before engaging; it adds an enemy mode and an option to
 * ignore HP loss while that mode is still Starting.
 */
using UnityEngine;

public class EnemyLerpBase : EnemyBase
{
	public Shooter.EnemyMode enemyMode;
	protected Vector3 engageLocation;
	public float initialLerpX;
	public float initialLerpY;
	public float initialLerpSpeed;
	public bool suppressHPDuringInitialLerp;
	
	protected override void OnTriggerEnter2D (Collider2D col)
	{
		switch (col.tag) {
		case "Bullet":
			Destroy(col.transform.gameObject);
			ApplyDamage();

			// The projectile is destroyed and ApplyDamage runs in every case; only the HP loss is
			// skipped, when suppressHPDuringInitialLerp is set and the enemy is still Starting.
			if (this.enemyMode != Shooter.EnemyMode.Starting) {
				HP -= Gun.bulletPower;
			} else if (!this.suppressHPDuringInitialLerp) {
				HP -= Gun.bulletPower;
			}

			break;
		case "Missile":
			NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
			Destroy(col.transform.gameObject);
			ApplyDamage();

			if (this.enemyMode != Shooter.EnemyMode.Starting) {
				HP -= Gun.missilePower;
			} else if (!this.suppressHPDuringInitialLerp) {
				HP -= Gun.missilePower;
			}
			break;
		}
	}

	public override void ApplyNukeDamage()
	{
		if (this.suppressHPDuringInitialLerp) {
			if (this.enemyMode == Shooter.EnemyMode.Starting) {
				return;
			}
		}
			
		// Nuke damage rises with each pair of scenes, from 500 for Scene01 and Scene02 up to 1250
		// for Scene07 and Scene08; any other scene name deals none.
		switch (Application.loadedLevelName) {
		case "Scene01":
		case "Scene02":
			HP -= 500;
			break;
		case "Scene03":
		case "Scene04":
			HP -= 750;
			break;
		case "Scene05":
		case "Scene06":
			HP -= 1000;
			break;
		case "Scene07":
		case "Scene08":
			HP -= 1250;
			break;
		}
	}
}
