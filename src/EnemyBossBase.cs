/*
 * Base for bosses: holds the entry glide settings and clears dieOnPlayerCollision after the base
 * Awake.
 */
using UnityEngine;

public class EnemyBossBase : EnemyBase
{
	public float initialLerpX = -5; 
	public float initialLerpY;
	public float initialLerpSpeed;
	
	protected override void Awake ()
	{
		base.Awake();
		dieOnPlayerCollision = false;	
	}
}
