/*
 * When the camera trigger reaches this object, spawns one side-guns pickup at a named spawn point,
 * optionally after a delay. It copies its gun type, frequency and weapon time onto the pickup,
 * then destroys itself.
 */
using UnityEngine;

public class SpawnBonusSideGunsCoin : MonoBehaviour
{
    public GameObject bonusSideGunCoin;
    public Shooter.BonusGunType _bonusGunType;
    public int _weaponTime = 60;
    public int _frequency = 3;
    public int spawnDelay;
    public Shooter.SpawnPoint spawnPoint = Shooter.SpawnPoint.Point_E;
    public float spawnPointXOffset;

    private Vector3 bonusLaunchPoint;
    private bool notified = false;

    private void OnTriggerEnter2D( Collider2D col )
    {
        // Only notify on first call as player moves away when collision occurs
        if ( !this.notified && col.tag == "MainCameraTrigger" )
        {
            this.notified = true;
            // If side guns are already on, nothing spawns and only this component is destroyed.
            if ( Gun.sideGunOn )
            {
                Destroy( this );
            }
            else if ( this.spawnDelay > 0 )
            {
                // spawnDelay is in seconds; zero or a negative value spawns at once.
                Invoke( "SpawnSideGunsCoin", this.spawnDelay );
            }
            else
            {
                SpawnSideGunsCoin();
            }
        }
    }

    private void SpawnSideGunsCoin()
    {
        // The spawn point is the scene object whose name matches the enum value's name.
        bonusLaunchPoint = GameObject.Find( this.spawnPoint.ToString() ).transform.position;

        // Only a positive offset moves the point, and only in that case is z set to 0.
        if ( this.spawnPointXOffset > 0.0f )
        {
            bonusLaunchPoint = new Vector3( 
                                            bonusLaunchPoint.x + this.spawnPointXOffset, 
                                            bonusLaunchPoint.y, 
                                            0.0f
                                          );
        }

        // Spawn this
        var coin = ( (GameObject)Instantiate( this.bonusSideGunCoin, bonusLaunchPoint, Quaternion.identity ) ).GetComponent<BonusSideGunsCoin>();

        coin.bonusGunType = this._bonusGunType;
        coin.frequency    = this._frequency;
        coin.weaponTime   = this._weaponTime;

        // Spawn only once
        Destroy( gameObject );
    }
} // SpawnBonusSideGunsCoin
