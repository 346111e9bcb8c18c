/*
 * Fires from up to four shooter components on separate timers, and destroys itself when a
 * ReleaseDeathMessage notification carries its stopDeathMessage.
 */
using UnityEngine;

public class EnemyGhostBulletShooter : MonoBehaviour
{
	public int numberOfShootPoints = 2;
	public float shoot1InitialPause = 0.01f;
	public float shoot1ShootRate = 2f;
	public float shoot2InitialPause = 0.01f;
	public float shoot2ShootRate = 2f;
	public float shoot3InitialPause = 0.01f; 
	public float shoot3ShootRate = 2f;
	public float shoot4InitialPause = 0.01f; 
	public float shoot4ShootRate = 2f;
	public string stopDeathMessage = string.Empty;
	private ShootBullets shootBullets1;
	private ShootBullets2 shootBullets2;
	private ShootBullets3 shootBullets3;
	private ShootBullets4 shootBullets4;
	
	void Start ()
	{
		shootBullets1 = GetComponent<ShootBullets>();
		// Shooter 1 always runs; a numberOfShootPoints above 1, 2 and 3 adds shooters 2, 3 and 4,
		// each with its own start delay and repeat rate, so a value of 0 still fires shooter 1.
		InvokeRepeating("Shoot1", shoot1InitialPause, shoot1ShootRate);
		
		if (numberOfShootPoints > 1) {
			shootBullets2 = GetComponent<ShootBullets2>();
			InvokeRepeating("Shoot2", shoot2InitialPause, shoot2ShootRate);
		}
		
		if (numberOfShootPoints > 2) {
			shootBullets3 = GetComponent<ShootBullets3>();
			InvokeRepeating("Shoot3", shoot3InitialPause, shoot3ShootRate);
		}
		
		if (numberOfShootPoints > 3) {
			shootBullets4 = GetComponent<ShootBullets4>();
			InvokeRepeating("Shoot4", shoot4InitialPause, shoot4ShootRate);
		}
		
		// Enemies post ReleaseDeathMessage from Die, as EnemyCirculatingOrb does, which ties this
		// shooter's lifetime to that enemy's death.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReleaseDeathMessage");
	}
	
	private void ReleaseDeathMessage (Notification note)
	{
		// The data is compared as a string; any other message is ignored.
		if (note.data.ToString() == stopDeathMessage) {
			Destroy(gameObject);
		}
	}
	
	private void Shoot1 ()
	{
		// Every shooter here is passed false as its facing argument.
		shootBullets1.Shoot(false);
	}
	
	private void Shoot2 ()
	{
		shootBullets2.Shoot(false);
	}
	
	private void Shoot3 ()
	{
		shootBullets3.Shoot(false);
	}
	
	private void Shoot4 ()
	{
		shootBullets4.Shoot(false);
	}
}
