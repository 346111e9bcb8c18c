/*
 * Shared enemy behaviour. Bullet and missile trigger hits lower HP, and the next FixedUpdate calls
 * Die once HP reaches zero. Die broadcasts coin, death-message, explosion and score notifications
 * through NotificationCenter and then destroys the object; the dead flag keeps FixedUpdate from
 * calling it twice. Player contact posts negative damage and may kill the enemy at once, and a
 * nuke subtracts an amount that depends on the scene.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour, INukable {

	protected float lastFlipTime = -10f;
	protected float flipDelay = 0.15f;
	protected bool dead = false;

	public bool flipOnAwake = false;

	public float speed = 3f;
	public int HP = 40;
	public int playerPoints = 10;
	public int coinsCount = 1;

	public Shooter.Explosion explosion = Shooter.Explosion.Medium;

	public string waitForDeathMessage = string.Empty;
	public string releaseDeathMessage = string.Empty;

	public bool dieOnPlayerCollision = true;
	public bool facingRight = true;
	
	public int damageSpriteAmount = 4;
	protected Shooter.DamageSpriteSize damageSpriteSize = Shooter.DamageSpriteSize.Medium;
        public float takeDamageAfterDistance = 0f;
	
	protected float damageToPlayerOnCollide = 10f;
	private float lastDamageTime = -10f;
	private float damageDelay = 1f;
	protected Vector2 startLocation = Vector2.zero;
	protected bool okToTakeDamage = true;
	
	protected virtual void Awake ()
	{	
          if(flipOnAwake){Flip();}
	}
	
	protected virtual void FixedUpdate()
	{	
		if(HP <= 0 && !dead)
		{
			Die();
		}
	}
	
	protected virtual void Die()
	{	
		dead = true;
		
		NotificationCenter.DefaultCenter().PostNotification (this,"SpawnCoins", coinsCount);
                if(releaseDeathMessage != string.Empty){NotificationCenter.DefaultCenter().PostNotification(this,"ReleaseDeathMessage", releaseDeathMessage);}

		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessExplosion", explosion.ToString());
		NotificationCenter.DefaultCenter().PostNotification(this, "AdjustScore", playerPoints);
		
		Destroy(gameObject);
	}

	protected virtual void ApplyDamage()
	{
		// Damage sprites are limited to one request per damageDelay second, but HP still drops on
		// every hit.
		if(Time.time > (lastDamageTime + damageDelay))
		{
			lastDamageTime = Time.time;
			// The data is a size|count string, for example Medium|4 with the defaults.
			NotificationCenter.DefaultCenter().PostNotification(this, "SpawnDamage", string.Format("{0}|{1}", damageSpriteSize.ToString(), damageSpriteAmount));
		}
	}
	
	protected virtual void OnTriggerEnter2D(Collider2D col)
	{	
		switch(col.tag)
		{	
		case "Bullet":		
			// The bullet is destroyed before the distance check, so it is used up even when the
			// hit does no damage.
			Destroy(col.transform.gameObject); 
			
			if(!okToTakeDamage)
			{
				if(Vector2.Distance(startLocation, transform.position) < takeDamageAfterDistance){return;}else{okToTakeDamage = true;} 
			}

			HP -= Gun.bulletPower;
			ApplyDamage();
			break;

		case "Missile":
			// Missiles skip the distance check, so they hurt the enemy right from its spawn point.
			NotificationCenter.DefaultCenter().PostNotification(this, "ProcessMissileExplosion", col.transform.position);
			
			Destroy(col.transform.gameObject); 
			HP -= Gun.missilePower;
			ApplyDamage();
			break;
		}
	}

	protected virtual void OnCollisionEnter2D(Collision2D col)
	{
		if(col.transform.tag == "Player")
		{
			// The payload is the negative damage, for example -10 with the default.
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayerCollision", -damageToPlayerOnCollide);
			if(dieOnPlayerCollision && !dead){Die();}
		}
	}
	
	public void Flip()
	{ 	
		Vector3 theScale = transform.localScale;
		// Negating the x scale mirrors the sprite, and lastFlipTime records when it happened.
		theScale.x *= -1;
		transform.localScale = theScale;	
		
		facingRight = !facingRight;
		
		lastFlipTime = Time.time;
	}
	
	public virtual void ApplyNukeDamage()
	{
		// Damage depends on the scene name, for example 450 for Scene03. Any scene not listed
		// leaves HP unchanged.
		switch(Application.loadedLevelName)
		{
		case "Scene01":
		case "Scene02":
			HP -= 350;
			break;
		case "Scene03":
		case "Scene04":
			HP -= 450;
			break;
		case "Scene05":
		case "Scene06":
			HP -= 550;
			break;
		case "Scene07":
		case "Scene08":
			HP -= 650;
			break;
		}
	}
}
