/*
 * Moves an enemy from its spawn point to an offset engage location while keeping it turned toward
 * the player. Once there, it fires from five barrels and a coroutine keeps choosing a nearby
 * target. In both phases it moves by a Lerp toward targetPosition, so each step covers a share of
 * the remaining gap.
 */
using UnityEngine;
using System.Collections;

public class EnemyDroner : EnemyLerpBase
{
	private bool arrivedAtDestination;
	private float rotationAngle;
	private Vector3 targetPosition = Vector3.zero;
	private GameObject objPlayer;
	private ShootBullets barrelTop;
	private ShootBullets2 barrelBottom;
	private ShootBullets3 barrelBack1;
	private ShootBullets4 barrelBack2;
	private ShootBullets5 barrelFront;
	private bool shootTop = true;
	private bool shootBackTop = true;
	public bool shootBigBullet;

	void Start ()
	{
		// An unset initialLerpSpeed falls back to speed.
		if (initialLerpSpeed == 0f) {
			initialLerpSpeed = speed;
		}

		objPlayer = GameObject.FindGameObjectWithTag("Player");
		barrelTop = GetComponent<ShootBullets>();
		barrelBottom = GetComponent<ShootBullets2>();
		barrelBack1 = GetComponent<ShootBullets3>();
		barrelBack2 = GetComponent<ShootBullets4>();
		barrelFront = GetComponent<ShootBullets5>();

		engageLocation = new Vector3(transform.position.x + initialLerpX,
		                                   transform.position.y + initialLerpY,
		                                   0f);

		// The first target is the engage location; after Engage the coroutine replaces it every
		// 0.1 seconds.
		this.targetPosition = engageLocation;
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate();

		rotationAngle = Helper.GetAngle(transform.position, objPlayer.transform.position);
		Quaternion rotation = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
		// A factor of Time.deltaTime * 10 turns a share of the remaining angle each step, for
		// example 0.2 of it at a 0.02 second step.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 10.0f);
		
		if (enemyMode == Shooter.EnemyMode.Starting) {
			if (!arrivedAtDestination) {
				// At speed 2 and a 0.02 second step, the droner closes 4% of the remaining
				// distance each step, so it slows as it gets closer.
				transform.position = Vector3.Lerp(transform.position, targetPosition, speed * Time.deltaTime);
				
				if (Vector2.Distance(transform.position, targetPosition) < 0.2f) {
					arrivedAtDestination = true;
				}
			} else {
				// Arrival is found on one step and Engage runs on the next; Engage leaves
				// Starting, so this branch runs once.
				Engage();

				if (waitForDeathMessage != string.Empty) {
					NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
				}
			}
		} else if (enemyMode == Shooter.EnemyMode.Engaged) {
			// A zero target counts as unset; within 0.2 units of the target the droner holds
			// still.
			if (targetPosition != Vector3.zero &&
			    Vector2.Distance(transform.position, targetPosition) > 0.2f) {
				transform.position = Vector3.Lerp(transform.position, targetPosition, speed * Time.deltaTime);
			}
		}
	}

	private void Engage()
	{
		enemyMode = Shooter.EnemyMode.Engaged;
		StartCoroutine("SetTargetPosition");
		// The front pair fires every 1.5 seconds, the back pair every 2 seconds from 4 seconds,
		// and the big front bullet, when enabled, every 5.25 seconds from 6.
		InvokeRepeating("ShootBullets", 1.5f, 1.5f);
		InvokeRepeating("ShootBackBullets", 4f, 2f);

		if (shootBigBullet) {
			InvokeRepeating("ShootBigBullet", 6f, 5.25f);
		}

		if (waitForDeathMessage != string.Empty) {
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
		}
	}

	private void ShootBullets()
	{
		if (shootTop) {
			barrelTop.Shoot(facingRight);
		} else {
			barrelBottom.Shoot(facingRight);
		}

		// Flipping the flag makes the top and bottom barrels take turns on each call.
		shootTop = !shootTop;
	}

	private void ShootBackBullets()
	{
		if (shootBackTop) {
			barrelBack1.Shoot(facingRight);
		} else {
			barrelBack2.Shoot(facingRight);
		}

		shootBackTop = !shootBackTop;
	}

	private void ShootBigBullet()
	{
		barrelFront.Shoot(facingRight);
	}

	private IEnumerator SetTargetPosition()
	{
		while (!dead) {
			// x stays within 0.25 of the droner's own x, while y is picked within 0.25 of the
			// player's y and then negated, mirroring the player across y = 0; a player at y 2
			// gives a target y between -2.25 and -1.75.
			this.targetPosition = new Vector3(Random.Range(transform.position.x - 0.25f,
			                                               transform.position.x + 0.25f),
			                                  Random.Range(objPlayer.transform.position.y - 0.25f,
			             								   objPlayer.transform.position.y + 0.25f) * -1f);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
