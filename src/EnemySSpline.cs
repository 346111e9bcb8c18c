/*
 * Flies the enemy along a spline built from fixed nodes, moving at speed toward each waypoint in
 * turn, and destroys it when the waypoint source returns Vector3.zero. It also shoots in a loop.
 * Shoot starts a sequence, ShootBullets calls ProcessFireComplete when the sequence ends, and that
 * schedules the next Shoot after shootInterval.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///   Shoots on passing by...the many nooks and corners of the level...
/// </summary>
public class EnemySSpline : EnemyBase {
  private Vector3 targetPosition = Vector3.zero;
	private WayPoints _wayPoints;
  public GameObject marker;
  public float initialShootDelay = 1f;
  public float shootInterval = 2f;
  private Animator anim;
  private bool arrivedAtDestination;
  private ShootBullets shootBullets;

	private void Start () {
    SetupWayPoints();
    targetPosition = _wayPoints.points[0];
    anim = GetComponent<Animator>();
    shootBullets = GetComponent<ShootBullets>();
    // Registers the callback that continues the shooting loop.
    shootBullets.FireComplete = new ShootBullets.FireSequenceComplete(ProcessFireComplete);
    Invoke("Shoot", initialShootDelay);
	}

	protected override void FixedUpdate () {
		base.FixedUpdate();
    
    // Move the ship to the next destination
    if (targetPosition != Vector3.zero && !arrivedAtDestination) {
      transform.position = Vector3.MoveTowards (transform.position, targetPosition, Time.deltaTime * speed);
      // Arrival counts within 0.2 units. The next step then fetches the following waypoint.
      if (Vector2.Distance(transform.position, targetPosition) < 0.2f) {
        arrivedAtDestination = true;
      }
    }
    
    if (arrivedAtDestination) {
      targetPosition = _wayPoints.GetNextOneDirection();
      if (targetPosition == Vector3.zero) {
        // No more waypoints, so the enemy is removed.
        Destroy(gameObject);
      } else {
        arrivedAtDestination = false;
      }
    }
	}

  // Shoot the bullet and let the gun manager to handle the post processing
  void Shoot() {
    anim.SetTrigger("Shoot");
    shootBullets.Shoot(facingRight);
  }

  public void ProcessFireComplete() {
    anim.SetTrigger("Idle");
    // The next Shoot is scheduled only after a sequence reports completion, so sequences never
    // overlap.
    Invoke("Shoot", shootInterval);
  }

  void SetupWayPoints() {
    List<Vector3> nodes = new List<Vector3>();
    nodes.Add(new Vector3(11f, 1f));  // 0
    nodes.Add(new Vector3(10, 1)); // 1
    nodes.Add(new Vector3(-5, 2.75f));  // 2
    nodes.Add(new Vector3(-6, 2)); // 3
    nodes.Add(new Vector3(-4, 1)); // 4
    nodes.Add(new Vector3(0.001f, 0.001f)); // 5
    nodes.Add(new Vector3(5, -1)); // 6
    nodes.Add(new Vector3(7, -2)); // 7
    nodes.Add(new Vector3(6, -2.75f)); // 8
    nodes.Add(new Vector3(-10, -1)); // 9
    nodes.Add(new Vector3(-11, -1)); // 10
    
    _wayPoints = Helper.GetSplinedWayPoints(nodes, 0.02f);
	}
}
