/*
 * Drives a boss that eases to an engage point, wanders among four points around it and picks one
 * of four attacks at random. FixedUpdate moves the boss toward targetPosition each physics step
 * and, once it is within 0.2 units, acts on the current Mode. Shoot and ProcessFlyBy only set a
 * destination, a mode and the two arrival flags, and the attack itself starts in FixedUpdate on
 * arrival. Each attack path reaches RevertToEngaged: the shooters through their FireComplete
 * callback, and the fly-by through its own timer. RevertToEngaged schedules the next Shoot, which
 * keeps the loop running.
 */
using UnityEngine;

public class EnemyBossRhino : EnemyBossBase 
{
	private enum Mode { Starting, Engaged, ShootCirculating, ShootTriple, FlyByStart, FlyByEnd };
	
	private ShootBullets barrelMultiple;
	private ShootBullets2 barrelCirculating;
	private ShootBullets3 barrelTriple;
	
	public Transform barrelFront;
	public GameObject laserWarmup;
	
	private float moveSpeed;
	public float minSpeed = 2f;
	public float maxSpeed = 5f;
	
	/// <summary>
	/// Vector3.zero means "no target", and FixedUpdate moves the boss only while this differs from
	/// zero.
	/// </summary>
	private Vector3 targetPosition = Vector3.zero;
	private Vector3 engagePosition;
	private bool arrivedAtDestination;
	/// <summary>
	/// Guards the arrival action so it runs once, because arrivedAtDestination stays true on every
	/// later step; each attack setup clears both flags.
	/// </summary>
	private bool performedActionAtDestination;
	private Mode mode;
	
	private GameObject objPlayer;
	
	private Animator anim;
	private string previousTrigger = "Idle";
	
	private Vector3 pos1;
	private Vector3 pos2;
	private Vector3 pos3;
	private Vector3 pos4;
	
	/// <summary>
	/// Skips a trigger equal to the last one set, so calls on several steps in a row queue no
	/// repeated transitions.
	/// </summary>
	private void SetAnim(string trigger){
		if(trigger == previousTrigger){
			return;
		}
		anim.SetTrigger(trigger);
		previousTrigger = trigger;
	}
	
	// Use this for initialization
	void Start () 
	{
		// A zero initialLerpSpeed falls back to speed, and the result is the lerp rate until
		// ChangeSpeed first runs. With engagePosition at (5, 0), the patrol points are (5, 1.75),
		// (3.5, 3), (5, -1.75) and (3.5, -3).
		if(initialLerpSpeed == 0f){
			initialLerpSpeed = speed;
		}
		
		engagePosition = new Vector3(transform.position.x + initialLerpX, transform.position.y + initialLerpY, 0);
		pos1 = new Vector3(engagePosition.x, engagePosition.y + 1.75f, 0f);
		pos2 = new Vector3(engagePosition.x - 1.5f, engagePosition.y + 3f, 0f);
		pos3 = new Vector3(engagePosition.x, engagePosition.y - 1.75f, 0f);
		pos4 = new Vector3(engagePosition.x - 1.5f, engagePosition.y - 3f, 0f);
		targetPosition = engagePosition;
		
		barrelMultiple = GetComponent<ShootBullets>();
		// All three shooters share ShootBulletsComplete as FireComplete, which sends the boss back
		// to Engaged.
		barrelMultiple.FireComplete = ShootBulletsComplete;
		
		barrelCirculating = GetComponent<ShootBullets2>();
		barrelCirculating.FireComplete = ShootBulletsComplete;
		
		barrelTriple = GetComponent<ShootBullets3>();
		barrelTriple.FireComplete = ShootBulletsComplete;
		
		objPlayer = GameObject.FindGameObjectWithTag("Player");
		
		anim = GetComponent<Animator>();
		
		moveSpeed = initialLerpSpeed;
	}
	
	protected override void FixedUpdate () 
	{
		base.FixedUpdate();
		
		// Lerp covers a fixed fraction of the remaining gap, so the boss slows near the target; at
		// moveSpeed 3 and a 0.02 s step it closes 6% per step. Arrival is tested on x and y only.
		if(targetPosition != Vector3.zero && !arrivedAtDestination){
			// Lerp to position
			transform.position = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);
			
			// Check if at destination
			if(Vector2.Distance(transform.position, targetPosition) < 0.2f){
				arrivedAtDestination = true;
			}
		}
		
		// Initially move to engage position
		if(mode == Mode.Starting && arrivedAtDestination){
			// Engage sets Engaged while arrivedAtDestination is still true, so the Engaged block
			// below also picks a patrol point in this same step; the delayed ShootMultipleManual
			// opens the attack loop.
			Engage();
			Invoke("ShootMultipleManual", 4f);
			if(waitForDeathMessage != string.Empty){
				NotificationCenter.DefaultCenter().PostNotification(this, "WaitForDeathMessage", waitForDeathMessage);
			}
		}
		
		// Move around in engaged mode
		if(mode == Mode.Engaged && arrivedAtDestination){
			SetTargetPosition();
		}
		
		// Shoot circulating
		if(mode == Mode.ShootCirculating && arrivedAtDestination && !performedActionAtDestination){
			SetAnim("Idle");
			performedActionAtDestination = true;
			Invoke("ProcessShootCirculating", 0.01f);
		}
		
		// Shoot triple
		if(mode == Mode.ShootTriple && arrivedAtDestination && !performedActionAtDestination){
			SetAnim("Idle");
			performedActionAtDestination = true;
			Invoke("ProcessShootTriple", 0.01f);
		}
		
		// Fly by center (start)
		if(mode == Mode.FlyByStart && arrivedAtDestination && !performedActionAtDestination){
			// The warmup effect appears at once, and the fly-by starts 1.1 s later while the boss
			// holds at the player's height.
			SetAnim("Idle");
			performedActionAtDestination = true;
			// Instantiate laserWarmup
			Invoke ("ProcessLaserWarmup", 0.01f);
			// Create fly by
			Invoke ("ProcessFlyBy", 1.1f);
		}
		
		// Fly by center (finish)
		if(mode == Mode.FlyByEnd && arrivedAtDestination && !performedActionAtDestination){
			// Reached 12 units left of engagePosition; the boss waits 2 s there before resuming
			// patrol.
			performedActionAtDestination = true;
			Invoke("RevertToEngaged", 2f);
		}
	}
	
	private void Engage(){
		SetAnim("Spin");
		mode = Mode.Engaged;
		InvokeRepeating("ChangeSpeed", 0.1f, 1f);
		Invoke("SetTargetPosition", 1f);
	}
	
	/// <summary>
	/// Resumes Spin and patrol, and the 2 s delayed Shoot picks the next attack.
	/// </summary>
	private void RevertToEngaged(){
		SetAnim("Spin");
		mode = Mode.Engaged;
		Invoke("SetTargetPosition", 0.01f);
		Invoke("Shoot", 2f);
	}
	
	private void ShootMultipleManual(){
		barrelMultiple.Shoot(facingRight);
	}
	
	/// <summary>
	/// Random.Range(0, 100) yields 0 to 99, split into four bands of 25. The first band fires at
	/// once without leaving Engaged. Triple and fly-by keep the current x and take the player's y:
	/// a boss at (6, 2) with the player at y -1 gets the target (6, -1, 0).
	/// </summary>
	private void Shoot(){
		// Shoot multiple
		int option = Random.Range(0, 100);
		if(option < 25){
			barrelMultiple.Shoot(facingRight);
		}
		// Shoot circulating
		else if(option < 50){
			targetPosition = engagePosition;
			mode = Mode.ShootCirculating;
			arrivedAtDestination = false;
			performedActionAtDestination = false;
		}
		// Shoot triple
		else if(option < 75){
			targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
			mode = Mode.ShootTriple;
			arrivedAtDestination = false;
			performedActionAtDestination = false;
		}
		// Fly by center (start)
		else{
			targetPosition = new Vector3(transform.position.x, objPlayer.transform.position.y);
			mode = Mode.FlyByStart;
			arrivedAtDestination = false;
			performedActionAtDestination = false;
		}
	}
	
	private void ProcessShootCirculating(){
		barrelCirculating.Shoot(facingRight);
	}
	
	private void ProcessShootTriple(){
		barrelTriple.Shoot(facingRight);
	}
	
	private void ProcessLaserWarmup(){
		Instantiate (laserWarmup, barrelFront.position, Quaternion.Euler(new Vector3(0f, 0f, 90f)));
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.LazerWarmup));
	}
	
	private void ProcessFlyBy(){
		// While paused no fly-by starts, but RevertToEngaged is still scheduled so the loop
		// resumes.
		if(GameManager.Instance.IsPaused){
			Invoke("RevertToEngaged", 2f);
			return;
		}
		
		SetAnim("Spin");
		targetPosition = new Vector3(engagePosition.x  - 12f, targetPosition.y);
		mode = Mode.FlyByEnd;
		arrivedAtDestination = false;
		performedActionAtDestination = false;
		NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.BlasterHeavy2));
	}
	
	// Called by different Shooter types and trigger RevertToEngaged
	private void ShootBulletsComplete(){
		RevertToEngaged();
	}
	
	private void SetTargetPosition(){
		// Clearing the flag restarts movement; with rnd in 0 to 99, the last test matches anything
		// that reaches it.
		arrivedAtDestination = false;
		
		// Random position from a number of possible
		int rnd = Random.Range(0, 100);
		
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
	
	private void ChangeSpeed(){
		// Repeats every second from Engage and picks a new lerp rate between minSpeed and
		// maxSpeed.
		moveSpeed = Random.Range(minSpeed, maxSpeed);
	}
}
