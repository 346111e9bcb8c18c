/*
 * Runs a boss that flies to an engage point, patrols four points around it and alternates bullet
 * volleys with energy-beam attacks. FixedUpdate eases toward targetPosition and, on arrival, runs
 * the current Mode's action once, guarded by performedActionAtDestination. Shoot and
 * ShootBulletManual only choose a destination and a mode, and the attack runs when the boss gets
 * there. Each attack then schedules RevertToEngagedStateAfterShooting, which restores Engaged and
 * calls Shoot again after 3 s. Start assigns no FireComplete callback, so the timing rests on
 * Invoke delays.
 */
using UnityEngine;

public class EnemyBossShip02 : EnemyBossBase 
{
	private enum Mode { Starting, Engaged, ShootBullet, ShootDoubleEnergyWeapon, ShootSingleEnergyWeapon };
	
	private ShootBullets shootBullets;
	
	public Transform barrelTop;
	public Transform barrelMiddle;
	public Transform barrelBottom;

	public GameObject laserWarmup;
	public GameObject energyBeam;
	/// <summary>
	/// Copied from engagePosition in Start; the single beam is launched from here rather than from
	/// the player's height.
	/// </summary>
	private Vector3 energyWeaponSingleLaunchPosition;
	
	private float moveSpeed;
	public float minSpeed = 2f;
	public float maxSpeed = 5f;
	
	private Vector3 targetPosition = Vector3.zero;
	private Vector3 engagePosition;
	private bool arrivedAtDestination;
	private bool performedActionAtDestination;
	private Mode mode;
	
	private GameObject objPlayer;
	
	private Animator anim;
	
	private Vector3 pos1;
	private Vector3 pos2;
	private Vector3 pos3;
	private Vector3 pos4;
	
	/// <summary>
	/// Counts Shoot calls, and its parity decides between a bullet volley and an energy attack.
	/// </summary>
	private int shootCount;
	
	// Use this for initialization
	void Start () 
	{
		if(initialLerpSpeed == 0f){
			initialLerpSpeed = speed;
		}
		
		// With engagePosition at (5, 0), the patrol points are (5, 1.75), (3.5, 3), (5, -1.75) and
		// (3.5, -3).
		engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		energyWeaponSingleLaunchPosition = engagePosition;
		pos1 = new Vector3(engagePosition.x, engagePosition.y + 1.75f, 0f);
		pos2 = new Vector3(engagePosition.x - 1.5f, engagePosition.y + 3f, 0f);
		pos3 = new Vector3(engagePosition.x, engagePosition.y - 1.75f, 0f);
		pos4 = new Vector3(engagePosition.x - 1.5f, engagePosition.y - 3f, 0f);
		targetPosition = engagePosition;
		
		shootBullets = GetComponent<ShootBullets>();
		
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		
		anim = GetComponent<Animator>();
		
		moveSpeed = initialLerpSpeed;
	}
	
	protected override void FixedUpdate () 
	{
		base.FixedUpdate();
		
		// Lerp closes a fixed fraction of the gap each step, so the boss slows as it nears the
		// target; arrival is tested on x and y only.
		if(targetPosition != Vector3.zero && !arrivedAtDestination){
			// Lerp to position
			transform.position = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);
			
			// Check if at destination
			if(Vector2.Distance(transform.position, targetPosition) < 0.2f){
				arrivedAtDestination = true;
			}
		}
		
		// Perform actions on arriving at destination
		
		// Initially move to engage position
		if(mode == Mode.Starting && arrivedAtDestination){
			// Engage sets Engaged while arrivedAtDestination is still true, so the Engaged block
			// below picks a patrol point in this same step.
			Engage();
			if(waitForDeathMessage != string.Empty){
				NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
			}
		}
		
		// Move around in engaged mode
		if(mode == Mode.Engaged && arrivedAtDestination){
			SetTargetPosition();
		}
		
		// Shoot Bullet
		if(mode == Mode.ShootBullet && arrivedAtDestination && !performedActionAtDestination){
			// The three attack branches exclude one another; each beam fires 1 s (double) or 0.8 s
			// (single) after its warmup appears.
			performedActionAtDestination = true;
			ShootBullet();
		}
		// Shoot double energy weapon
		else if(mode == Mode.ShootDoubleEnergyWeapon && arrivedAtDestination && !performedActionAtDestination){
			performedActionAtDestination = true;
			ProcessBeamWarmup("Double");
			Invoke("ShootDoubleBeam", 1f);
		}
		// Shoot single energy weapon
		else if(mode == Mode.ShootSingleEnergyWeapon && arrivedAtDestination && !performedActionAtDestination){
			performedActionAtDestination = true;
			ProcessBeamWarmup("Single");
			Invoke("ShootSingleBeam", 0.8f);
		}
	}
	
	private void ChangeSpeed(){
		moveSpeed = Random.Range(minSpeed, maxSpeed);
	}
	
	/// <summary>
	/// Opens with a bullet volley after 3 s without going through Shoot, so shootCount is still 0
	/// when Shoot first runs.
	/// </summary>
	private void Engage(){
		mode = Mode.Engaged;
		InvokeRepeating("ChangeSpeed", 0.1f, 1f);
		Invoke("SetTargetPosition", 1f);
		Invoke("ShootBulletManual", 3f);
	}
	
	private void ShootBulletManual(){
		mode = Mode.ShootBullet;
		// Keeps x and drops to 0.3 below the player's height, so the boss lines up vertically
		// before firing.
		targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y - 0.3f);
		arrivedAtDestination = false;
		performedActionAtDestination = false;
	}
	
	private void Shoot(){
		// Wraps the counter long before int overflow. The first Shoot makes shootCount 1 (odd),
		// which picks an energy weapon; the second makes it 2, which fires bullets, so each energy
		// attack is followed by a volley.
		if(shootCount > 1000000){
			shootCount = 0;
		}
		shootCount++;
		
		// Shoot bullet (guaranteed after any energy attack)
		if(shootCount % 2 == 0){
			mode = Mode.ShootBullet;
			targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y - 0.3f);
			arrivedAtDestination = false;
			performedActionAtDestination = false;
		}
		else{
			// Shoot energy weapon
			int option = Random.Range(0, 100);
			
			// Use the twin weapon
			if(option < 50){
				// A 50/50 split: the double beam fires at the player's height, and the single beam
				// first returns to the launch position.
				mode = Mode.ShootDoubleEnergyWeapon;
				targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y - 0.3f);
				arrivedAtDestination = false;
				performedActionAtDestination = false;
			}
			// Use the single weapon
			else{
				mode = Mode.ShootSingleEnergyWeapon;
				targetPosition = energyWeaponSingleLaunchPosition;
				arrivedAtDestination = false;
				performedActionAtDestination = false;
			}
		}
	}

	private void ShootBullet(){
		mode = Mode.ShootBullet;
		anim.SetTrigger("Shoot");
		shootBullets.Shoot(facingRight);
		// The volley gets 2 s before patrol resumes, and Shoot follows 3 s after that.
		Invoke("RevertToEngagedStateAfterShooting", 2f);
	}
	
	private void ProcessBeamWarmup(string singleDouble){
		anim.SetTrigger("Shoot");

		// Any value other than "Single" gets both the top and the bottom warmups.
		if(singleDouble == "Single"){
			Instantiate(laserWarmup, barrelMiddle.position, Quaternion.identity);
		}
		else{
			Instantiate(laserWarmup, barrelTop.position, Quaternion.identity);
			Instantiate(laserWarmup, barrelBottom.position, Quaternion.identity);
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
	}
	
	private void ShootDoubleBeam(){
		// While paused no beams are created, but ShootComplete is still scheduled so the loop
		// continues.
		if(!GameManager.Instance.IsPaused){
			// Both beams are turned 180° about z and given an autoDestroyTime of 3; ShootComplete
			// runs 3.5 s after they spawn.
			GameObject beam1 = (GameObject) Instantiate(energyBeam, barrelTop.position, Quaternion.Euler(new Vector3(0f, 0f, 180f)));	
			GameObject beam2 = (GameObject) Instantiate(energyBeam, barrelBottom.position, Quaternion.Euler(new Vector3(0f, 0f, 180f)));
			EnergyBeam script1 = beam1.GetComponent<EnergyBeam>();
			EnergyBeam script2 = beam2.GetComponent<EnergyBeam>();
			script1.autoDestroyTime = 3f;
			script2.autoDestroyTime = 3f;

			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.EnergyBeam));
		}
		Invoke("ShootComplete", 3.5f);
	}
	
	private void ShootSingleBeam(){
		if(!GameManager.Instance.IsPaused){
			float startAngle;
			float endAngle;
			// A coin flip picks the sweep: from 90 to -140, or from -90 to 140, passed to the beam
			// as initialAngle and rotationAngle.
			if(Helper.GetZeroOrOne() == 0){
				startAngle = 90f;
				endAngle = -140;
			}
			else{
				startAngle = -90f;
				endAngle = 140f;
			}	

			GameObject beam = (GameObject) Instantiate(energyBeam, barrelMiddle.position, Quaternion.Euler(new Vector3(0f, 0f, startAngle)));	
			EnergyBeam script = beam.GetComponent<EnergyBeam>();
			script.initialAngle = startAngle;
			script.rotationAngle = endAngle;

			NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.EnergyBeam, 2, 2.75f));
		}
		Invoke("ShootComplete", 6.5f);
	}
	
	private void ShootComplete(){
		RevertToEngagedStateAfterShooting();
	}
	
	private void RevertToEngagedStateAfterShooting(){
		// arrivedAtDestination is still true from the attack's destination, so the next
		// FixedUpdate picks a patrol point through the Engaged branch.
		mode = Mode.Engaged;
		anim.SetTrigger("Spin");
		Invoke("Shoot", 3f);
	}
	
	private void SetTargetPosition(){
		arrivedAtDestination = false;
		
		// Random position from a number of possible
		int rnd = Random.Range(0, 100);
		
		// rnd runs from 0 to 99, so each of the four points has a band of 25 values.
		if(rnd < 25){
			targetPosition = pos1;
		}
		else if(rnd < 50){
			targetPosition = pos2;
		}
		else if(rnd < 75){
			targetPosition = pos3;
		}
		else if(rnd < 100){
			targetPosition = pos4;
		}
	}
}
