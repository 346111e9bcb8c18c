/*
 * When a Player-tagged collider enters the trigger, posts the damage as a negative PlayerCollision
 * value, e.g. 10 becomes -10, and the explosion size's name as ProcessExplosion.
 */
using UnityEngine;
using Shooter;

public class TriggerDamageOnCollide : MonoBehaviour
{
	public float damageToPlayerOnCollide;
	public Shooter.Explosion explosion = Shooter.Explosion.Medium;
	
	protected virtual void OnTriggerEnter2D(Collider2D col) {
		if ( col.transform.tag == "Player" ) {
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayerCollision", -damageToPlayerOnCollide);
			NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosion", explosion.ToString());
		}
	}
}
