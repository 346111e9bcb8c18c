/*
 * Chases the player and stops to attack whenever a line from the bot to any of its rayPoints
 * crosses the Player layer. While Engaged, it flips to face the player and moves straight toward
 * them each frame. A hit switches it to Shooting, zeroes its velocity and fires the Attack
 * trigger, and RevertToEngaged restores chasing 2.25 seconds later.
 */
using UnityEngine;
using Shooter;

public class EnemyWarBotHammer : EnemyBossBase {

	private GameObject objPlayer;
	public Transform[] rayPoints;
	private bool spotted;
	private Shooter.EnemyMode enemyMode = EnemyMode.Engaged;
	protected Animator anim;
	private Rigidbody2D rigidBody2D;

	// Use this for initialization
	void Start () {
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		anim = GetComponent<Animator>();
		if (waitForDeathMessage != string.Empty)
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
	}
	
	// Update is called once per frame
	void Update () {
		rigidBody2D = GetComponent<Rigidbody2D>();

		if (enemyMode == EnemyMode.Engaged)
		{
			// face the player
			if (facingRight)
			{
				if (objPlayer.transform.position.x < transform.position.x)
					Flip();
			}
			if (! facingRight)
			{
				if (objPlayer.transform.position.x > transform.position.x)
					Flip();
			}

			// move towards player
			transform.position = Vector3.MoveTowards(transform.position, objPlayer.transform.position, speed * Time.deltaTime);

			foreach (Transform rayPoint in rayPoints)
			{
				// The mask 1 << layer selects only the Player layer, and the loop stops at the
				// first ray that hits.
				spotted = Physics2D.Linecast(transform.position, rayPoint.position, 1 << LayerMask.NameToLayer("Player"));
				
				if (spotted)
					break;
			}
			
			if (spotted)
			{
				rigidBody2D.velocity = Vector3.zero;
				enemyMode = EnemyMode.Shooting;
				anim.SetTrigger("Attack");
				Invoke("RevertToEngaged", 2.25f);
			}
		}
	}

	void RevertToEngaged()
	{
		enemyMode = EnemyMode.Engaged;
	}
}
