/*
 * A side-guns pickup with the same drift and bob as the nuke pickup. When it touches the player it
 * posts "StartBonusSideGuns" with "frequency|weaponTime", plays a laser warm-up sound and destroys
 * itself; if missed it is destroyed after 20 s.
 */
using UnityEngine;

public class BonusSideGunsCoin : MonoBehaviour
{
    /// <summary>
    /// Set by the spawner but not included in the posted payload.
    /// </summary>
    public Shooter.BonusGunType bonusGunType;

    private bool notified;

    private float verticalOffset;
    private float time;
    private float sinAmplitude = 0.25f;
    private float sinFrequency = 0.5f;

    private Rigidbody2D rigidBody2D;

    public float speed = 1.4f;
    /// <summary>
    /// The spawner overwrites these defaults right after instantiating.
    /// </summary>
    public int frequency = 1;
    public int weaponTime = 50;

    private void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();

        Destroy( gameObject, 20 );
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Only notify once
        if (notified) return;

        if ( col.transform.tag == "Player" )
        {
            // Set before Destroy, because Destroy takes effect at the end of the frame and more
            // contacts can arrive first.
            notified = true;
            
            // With frequency 3 and weaponTime 60, the payload is "3|60".
            NotificationCenter.DefaultCenter().PostNotification( this, "StartBonusSideGuns", string.Format( "{0}|{1}", frequency.ToString(), weaponTime.ToString() ) );
            
            NotificationCenter.DefaultCenter().PostNotification( this, "SoundFX", new SoundFX( Shooter.SoundFXType.LazerWarmup ) );

            // Remove coin from scene
            Destroy( gameObject );
        }
    }


    public void FixedUpdate()
    {
        if ( GameManager.Instance.IsPaused ) return;

        this.time += Time.deltaTime;

        this.rigidBody2D.velocity = new Vector2( transform.localScale.x * speed * -1, this.rigidBody2D.velocity.y );
        
        // Sideways curve
        this.transform.position -= this.verticalOffset * Vector3.up;
        
        this.verticalOffset = Mathf.Sin( this.time * this.sinFrequency * 2.0f * Mathf.PI ) * sinAmplitude ;
        
        this.transform.position += this.verticalOffset * Vector3.up;
    }
}
