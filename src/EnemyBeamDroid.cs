/*
 * Glides an enemy from its spawn point to an engage point, then fires a beam that, when angle is
 * nonzero, sweeps between angle + secondAngle and angle - secondAngle. FixedUpdate calls Engage
 * once on arrival. Engage may show a warm-up and delay EngageBeam by warmUpTime, and EngageBeam
 * sets Engaged, which starts the sweep. With turnOffAndOn, DisengageBeam and Reengage schedule
 * each other, so the beam keeps turning off and on.
 */
using UnityEngine;

public class EnemyBeamDroid : EnemyLerpBase
{
	public GameObject beam;
	public float warmUpTime = 1.0f;
	public GameObject warmUp;
	public bool turnOffAndOn;
	public float rotateSpeed = 2;
	public float angle = 90;
	public float secondAngle = 20;
	public bool invertOscillating;
	private Quaternion targetRotation;
	private Quaternion rotationAngle1;
	private Quaternion rotationAngle2;
	private bool angle1 = true;
	/// <summary>
	/// Makes Engage run once, since the mode stays Starting until EngageBeam runs.
	/// </summary>
	private bool triggeredEngage;
	public Transform beamLaunchPosition;
	public int displayBulletFireCount;
	public bool makeBeamChild = true;

	private GameObject beamInstance;
	
	// Use this for initialization
	void Start()
	{
		if (angle != 0)
		{
			transform.rotation = Quaternion.Euler (0, 0, angle);
		}
		
		if (initialLerpSpeed == 0)
		{
			initialLerpSpeed = speed;
		}
		
        engageLocation = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		
		if (invertOscillating)
		{
			angle1 = false;
		}
		
		if (angle != 0)
		{
			// Sweep ends: angle 90 and secondAngle 20 give 110 and 70 degrees about z.
			rotationAngle1 = Quaternion.Euler (0, 0, angle + secondAngle);
			rotationAngle2 = Quaternion.Euler (0, 0, angle - secondAngle);
		}
	}
	
	protected override void FixedUpdate()
	{
		// Returning before base.FixedUpdate pauses the inherited update too.
		if (GameManager.Instance.IsPaused)
		{
			return;	
		}
		
		base.FixedUpdate ();
		
		if (enemyMode == Shooter.EnemyMode.Starting && !triggeredEngage)
		{
			// Moves a fraction of the remaining gap each step, and anything within 0.2 units
			// counts as arrived.
			transform.position = Vector2.Lerp(transform.position, engageLocation, initialLerpSpeed * Time.deltaTime);	
			
			if (Vector2.Distance(transform.position, engageLocation) < 0.2f)
			{
				triggeredEngage = true;
				Engage();
			}
		}
		else if (angle != 0 && enemyMode == Shooter.EnemyMode.Engaged)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
			
			// Within 5 degrees of one end, the target switches to the other end; starting from
			// angle1 true, the target goes rotationAngle1, rotationAngle2, rotationAngle1 and so
			// on.
			if (Quaternion.Angle(transform.rotation, targetRotation) < 5)
			{
				targetRotation = (angle1) ? rotationAngle2 : rotationAngle1;
				angle1 = !angle1;
			}
		}
	}
	
	void Engage()
	{
		if (warmUp != null)
		{
			GameObject objWarmUp = Instantiate (warmUp, beamLaunchPosition.position, Quaternion.Euler (new Vector3(0, 0, 90))) as GameObject;
			objWarmUp.transform.parent = transform;
			Invoke ("EngageBeam", warmUpTime);
		}
		else
		{
			EngageBeam ();	
		}
		
		if (waitForDeathMessage != string.Empty)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
		}
		
		if (turnOffAndOn)
		{
			// Integer Random.Range excludes the maximum, so the first shutdown comes after 4 or 5
			// seconds.
			Invoke ("DisengageBeam", Random.Range (4, 6));
		}
	}
	
	void EngageBeam()
	{
		Quaternion rotation = (angle != 0) ? Quaternion.Euler (new Vector3(0, 0, transform.eulerAngles.z)) : Quaternion.identity;
		
		beamInstance = Instantiate (beam, beamLaunchPosition.position, rotation) as GameObject;
		
		// A child beam follows the droid's sweep and is destroyed with it.
		if (makeBeamChild)
		{
			beamInstance.transform.parent = transform;
		}
		
		if (angle != 0) { targetRotation = (angle1) ? rotationAngle1 : rotationAngle2; }
	
		enemyMode = Shooter.EnemyMode.Engaged;
		
		if (displayBulletFireCount > 0)
		{
			for (int i = 0; i < displayBulletFireCount; ++i)
			{
				BulletFireDisplay objBulletFireDisplay = gameObject.GetComponent<BulletFireDisplay>();
				objBulletFireDisplay.parent = gameObject; 
				objBulletFireDisplay.Display();
			}
		}
		
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.EnergyBeam,1,3));
	}
	
	void DisengageBeam()
	{
		Destroy (beamInstance);	
		Invoke ("Reengage", Random.Range (3, 5));
	}
	
	void Reengage()
	{
		if (warmUp != null)
		{
			GameObject objWarmUp = Instantiate (warmUp, beamLaunchPosition.position, Quaternion.Euler (new Vector3(0, 0, 90))) as GameObject;
			objWarmUp.transform.parent = transform;
			Invoke ("EngageBeam", warmUpTime);
		}
		else
		{
			EngageBeam ();	
		}
		
		// Engage schedules only the first shutdown; this call keeps the cycle going, with the beam
		// off for 3 or 4 seconds and on for 4 or 5.
		Invoke ("DisengageBeam", Random.Range (4, 6));
	}
	
	protected override void Die()
	{
		// A beam that is not a child outlives this object, so it is destroyed here.
		if (!makeBeamChild)
		{
			Destroy (beamInstance);	
		}
		
		base.Die ();
	}
}
