/*
 * A weapon pickup with the same drifting, bobbing motion. Touching the player posts
 * "BonusWeaponCollected" with "weaponName|weaponTime", which LevelManager.BonusWeaponCollected
 * parses to switch weapons and run the countdown. The pickup then destroys itself, or expires
 * after 20 s if missed.
 */
using UnityEngine;

public class BonusWeapon : MonoBehaviour
{
    private bool notified;

    private float verticalOffset;
    private float time;
    private float sinAmplitude = 0.25f;
    private float sinFrequency = 0.5f;

    private Rigidbody2D rigidBody2D;

    public float speed = 1f;
    public string weaponName = string.Empty;
    /// <summary>
    /// Seconds of bonus use; LevelManager uses it as the countdown length.
    /// </summary>
    public int weaponTime = 50;

    private void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();

        Destroy( gameObject, 20 );
    }

    private void OnCollisionEnter2D( Collision2D col )
    {
        // Only notify once
        if ( notified ) return;

        if ( col.transform.tag == "Player" )
        {
            notified = true;

            // weaponTime must stay a whole number and weaponName must not contain '|', because the
            // receiver splits the payload on that character.
            NotificationCenter.DefaultCenter().PostNotification( this, "BonusWeaponCollected", string.Format( "{0}|{1}", weaponName, weaponTime.ToString() ) );

            NotificationCenter.DefaultCenter().PostNotification( this, "SoundFX", new SoundFX( Shooter.SoundFXType.LazerWarmup ) );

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
