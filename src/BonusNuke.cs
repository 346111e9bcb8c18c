/*
 * A floating pickup that drifts left with a gentle vertical bob. When it touches the Player-tagged
 * object it fires the player's nuke and removes itself; if never collected it is destroyed after
 * 20 s.
 */
using UnityEngine;

public class BonusNuke : MonoBehaviour
{
    private bool notified;

    private float verticalOffset;
    private float time;
    private float sinAmplitude = 0.25f;
    private float sinFrequency = 0.5f;

    private Rigidbody2D rigidBody2D;

    public float speed = 1f;

    private Gun gunScript;

    private void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        this.gunScript = GameObject.FindGameObjectWithTag( "Player" ).GetComponentInChildren<Gun>();

        Destroy( gameObject, 20 );
    }

    private void OnCollisionEnter2D( Collision2D col )
    {
        // Only notify once
        if ( notified ) return;

        if ( col.transform.tag == "Player" )
        {
            notified = true;
            
            this.gunScript.FireNuke();
            
            Destroy( gameObject );
        }
    }

    public void FixedUpdate()
    {
        if ( GameManager.Instance.IsPaused ) return;

        this.time += Time.deltaTime;

        // Horizontal velocity is minus localScale.x times speed, so a negative x scale sends it
        // right; vertical velocity is left to physics.
        this.rigidBody2D.velocity = new Vector2( transform.localScale.x * speed * -1, this.rigidBody2D.velocity.y );
        
        // Sideways curve
        this.transform.position -= this.verticalOffset * Vector3.up;
        
        // The old offset is removed before the new one is added, so the bob stays centred:
        // amplitude 0.25 units at 0.5 Hz gives one cycle every 2 s.
        this.verticalOffset = Mathf.Sin( this.time * this.sinFrequency * 2.0f * Mathf.PI ) * sinAmplitude ;
        
        this.transform.position += this.verticalOffset * Vector3.up;
    }
}
