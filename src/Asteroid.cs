/*
 * An enemy that drifts in a random direction near angle and is destroyed after 8 seconds. Start
 * randomises its scale, spin and animation speed and gives it one push. When accumulatingSpeed is
 * positive, Start also stores a steady force that FixedUpdate adds every physics step after the
 * base death check.
 */
using UnityEngine;

public class Asteroid : EnemyBase 
{	
	protected Animator anim;
	
	public float angle					= 0f;
	private Rigidbody2D rigidBody2D;

	public float accumulatingSpeed		= 2f;
	public Vector2 accumulatingForce	= Vector2.zero;
	
	
	void Start () 
	{
		rigidBody2D							= (Rigidbody2D) GetComponent(typeof(Rigidbody2D)); 
		anim								= (Animator) GetComponent(typeof(Animator));
		transform.localScale				= new Vector3(Random.Range(0.6f, 1.25f), Random.Range(0.6f, 1.25f), 1f);	
		rigidBody2D.AddTorque(Random.Range(-15, 15));
		anim.speed							= Random.Range(1f, 3f);
		Vector2 forceVector					= Helper.GetForceVectorFromRotation(angle + Random.Range(-15, 15));

                if (accumulatingSpeed > 0){accumulatingForce = forceVector.normalized * accumulatingSpeed;}
		
		rigidBody2D.AddForce(forceVector * (speed + Random.Range(-2f, 3f)));
		// With a damage distance set, bullets do nothing until the asteroid has moved that far
		// from here.
		if(takeDamageAfterDistance > 0f){okToTakeDamage = false; startLocation = transform.position;}
		Destroy(gameObject, 8f);
	}

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
                if(accumulatingForce != Vector2.zero){rigidBody2D.AddForce(accumulatingForce);}
    }
}
