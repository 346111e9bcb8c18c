/*
 * Player ship control: Update turns a touch or a held mouse button into a target point and lerps
 * the ship toward it, while a coroutine turns vertical motion into a tilt animation parameter.
 * ProcessDeath runs only once; it disables the animator and colliders, lets physics throw the ship
 * away and requests explosions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class ShipController2D : MonoBehaviour {
	public GameObject homingMissile;
    
    Vector3 clickTouchDownPosition;
    Vector3 clickTouchUpPosition;

    public bool moveToTargetPosition;
    public Vector3 targetMovePosition;

	public Animator anim;

	public float speed = 5f;
    Transform refPoint;

    Rigidbody2D rigidBody2D;

	enum ControlMode {
		Mouse,
		TouchScreen
	};

	ControlMode controlMode = ControlMode.TouchScreen;

	public bool dead;
    public bool initialising = true;

    float previousYPosition;
    float currentYposition;

    int iPlayerAnimation;
	
	void Start () {

      	rigidBody2D = GetComponent<Rigidbody2D> ();
        
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			controlMode = ControlMode.TouchScreen;
        }
        else {
			controlMode = ControlMode.Mouse;
		}

		anim = GetComponent<Animator> ();

        previousYPosition = transform.position.y;

        StartCoroutine ("SetPlayerAnimation");
	}
	
	void Update () {
	
        // After death this returns before velocity is zeroed, which leaves the death force free to
        // move the body.
        if (dead) {
            return;
        }

        if (moveToTargetPosition) {
            // Each frame covers deltaTime*speed of the remaining gap, about 8% at 60 fps with
            // speed 5, so the ship eases in and stops once it is within 0.1. Assigning the Vector2
            // also sets z to 0.
            transform.position = Vector2.Lerp(transform.position, targetMovePosition, Time.deltaTime * speed);
            if (Vector2.Distance (transform.position, targetMovePosition) < 0.1) {
                moveToTargetPosition = false;
            }
        }
        else {
            // Without a target, velocity is cleared so collisions cannot push the ship adrift.
            rigidBody2D.velocity = Vector3.zero;
        }
        
        if (GameManager.Instance.IsPaused || initialising) {
            return;
        }

        // Ignores input while an object tagged UIButton is selected, so pressing a button does not
        // also move the ship.
        if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.tag == "UIButton") {
            return;
        }

		if (controlMode == ControlMode.TouchScreen) {
			if (Input.touches.Length == 0) {
				return;
			}
            clickTouchDownPosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
            // For touch, the target sits 3 units to the right of the finger; the mouse target has
            // no offset.
            targetMovePosition = new Vector3(clickTouchDownPosition.x + 3, clickTouchDownPosition.y, 0);
            moveToTargetPosition = true;
		} else if (Input.GetMouseButton (0)) {
            clickTouchDownPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			targetMovePosition = clickTouchDownPosition ;
			moveToTargetPosition = true;
		}
	}

	public void ProcessDeath () {
		if (dead) {
			return;
		}
		dead = true;  
		NotificationCenter.DefaultCenter().PostNotification(this, "StopBonusSideGuns");
		// player death sequence

        anim.enabled = false;

		var colliders = GetComponents<Collider2D> ();
		foreach (var collider in colliders) {
			collider.enabled = false;
		}

        Gun.shoot = false;

		// additional force
		rigidBody2D.gravityScale = 0.45f;
		// The helper gives a vector of length 25 at 67.5°, and times 80 that is a push of 2000 up
		// and to the right, about (765, 1848), while the low gravity pulls the ship back down.
		rigidBody2D.AddForce (Helper.GetForceVectorFromRotation (67.5f) * 80f);
        StartCoroutine ("RenderExplosions");

	}

	IEnumerator RenderExplosions() {
		// Fifteen requests spaced 0.15–0.3 s apart give about 2.3–4.5 s of explosions.
		for(int i = 0 ; i < 15; i++) {
			NotificationCenter.DefaultCenter ().PostNotification (this, "ProcessExplosion", "OrangeMedium");
			yield return new WaitForSeconds (Random.Range (0.15f, 0.3f));
		}

	}

    public IEnumerator SetPlayerAnimation() {
        while (true) {

            // Rounding to hundredths means drifts under 0.005 count as standing still.
            currentYposition = Mathf.Round(transform.position.y * 100f) / 100f;

            // Rising or falling steps the counter by 1 within -10..10, and standing still decays
            // it by 1 toward 0; three rising checks followed by three still ones give 1, 2, 3, 2,
            // 1, 0.
            if (currentYposition > previousYPosition) {
	            iPlayerAnimation = Mathf.Clamp(++iPlayerAnimation, -10, 10);
                anim.SetFloat("iAnimation", iPlayerAnimation);
		        previousYPosition = currentYposition;
            }
            else
                if (currentYposition < previousYPosition) {
	                iPlayerAnimation = Mathf.Clamp(--iPlayerAnimation, -10, 10);
                    anim.SetFloat("iAnimation", iPlayerAnimation);
    		        previousYPosition = currentYposition;
                }
                else {
                    if (iPlayerAnimation != 0) {
                        if (iPlayerAnimation > 0) {
	                        iPlayerAnimation = Mathf.Clamp(--iPlayerAnimation, -10, 10);
                            anim.SetFloat("iAnimation", iPlayerAnimation);
                        }
                        else
                            if (iPlayerAnimation < 0) {
	                            iPlayerAnimation = Mathf.Clamp(++iPlayerAnimation, -10, 10);
                                anim.SetFloat("iAnimation", iPlayerAnimation);
                            }
                    }
                    previousYPosition = currentYposition;
                }

            previousYPosition = currentYposition;
            yield return new WaitForSeconds (0.01f);
        }
    }

}
