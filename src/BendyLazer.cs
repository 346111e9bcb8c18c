/*
 * Draws a curved line from the player to one chosen enemy and fires bursts at it. Engage resets a
 * three-burst cycle and ProcessEngage starts each burst. FixedUpdate keeps this object on the
 * player, picks and locks the nearest qualifying enemy, spawns damage once per burst and redraws
 * the curve from GetPoints. Disengage, scheduled by Invoke, ends the burst and either starts the
 * next one or raises LazerComplete. The flags reset in ProcessEngage are the state these steps
 * share, so every burst starts unlocked, undamaged and with no disengage pending.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class BendyLazer : MonoBehaviour {
    /// <summary>
    /// Callback type for LazerComplete, raised by Disengage after the last burst of an Engage
    /// cycle.
    /// </summary>
    public delegate void LazerSequenceComplete();

    private float nearestDistance = Mathf.Infinity;
    private List<Vector2> _wayPoints;
    private GameObject _objPlayer;
    private LineRenderer _lineRenderer;
    private GameObject lazerFireEmit;
    private GameObject nearestEnemy;
    private bool _lazerEnabled = true;
    private bool displayingFireEmit;
    public GameObject invisibleBendyPlayerBullet;
    private Vector2 nearestEnemyPosition = Vector2.zero;
    private bool appliedDamage;
    private bool nearestEnemyLocked;
    private bool invokedDisengage;
    /// <summary>
    /// Bursts begun in the current cycle; ProcessEngage increments it and Disengage compares it
    /// with sequencesToProcess (3), so one Engage gives three bursts.
    /// </summary>
    private int sequencesProcessed;
    private int sequencesToProcess = 3;
    /// <summary>
    /// Fraction of the horizontal gap used for the first bend in GetPoints; drawn again between 0.4
    /// and 0.6 for each burst.
    /// </summary>
    private float lazerDelta = 0.5f;
    public LazerSequenceComplete LazerComplete;

    GameObject objPlayer
    {
        get
        {
            // Found by tag on first use and cached through the setter; stays null if no object is
            // tagged Player.
            if (_objPlayer == null)
                objPlayer = GameObject.FindGameObjectWithTag("Player");
            return _objPlayer;
        }

        set
        {
            _objPlayer = value;
        }
    }

    public LineRenderer lineRenderer
    {
        get
        {
            if (_lineRenderer == null)
                _lineRenderer = GetComponent<LineRenderer>();
            return _lineRenderer;
        }
    }

    bool lazerEnabled
    {
        get
        {
            return _lazerEnabled;
        }

        set
        {
            // Turning the laser off also hides the fire emitter; turning it on leaves the emitter
            // to FixedUpdate, which shows it once a target position exists.
            _lazerEnabled = lineRenderer.enabled = value;
            if (!_lazerEnabled)
            {
                lazerFireEmit.SetActive(_lazerEnabled);
            }
        }
    }

    void Start () 
    {
        // Must run before the next line: the setter deactivates lazerFireEmit when given false, so
        // the child has to be found already.
        lazerFireEmit = transform.FindChild("LaserFiringEmit").gameObject;
        lazerEnabled = false;
        objPlayer = GameObject.FindGameObjectWithTag("Player");
	}

    public void Engage()
    {
        // Ignored while paused or while the gun isn't shooting; otherwise the burst count starts
        // again from zero.
        if (GameManager.Instance.IsPaused)
            return;

        if (Gun.shoot == false)
            return;
        
        transform.position = objPlayer.transform.position;
        sequencesToProcess = 3;
        sequencesProcessed = 0;
        ProcessEngage();
    }

    private void ProcessEngage()
    {
        lazerDelta = Random.Range(0.4f, 0.6f);
        sequencesProcessed += 1;
        nearestEnemyLocked = false;
        appliedDamage = false;
        lazerEnabled = true;
        nearestEnemyPosition = Vector2.zero;
        invokedDisengage = false;
        displayingFireEmit = false;
    }

    void FixedUpdate () 
    {
        if (!lazerEnabled)
            return;
        
        transform.position = objPlayer.transform.position;
        // The target search runs only until an enemy is locked, so one burst stays on one enemy.
        if (!nearestEnemyLocked)
        {
            nearestDistance = Mathf.Infinity;
            nearestEnemy = null;
            GameObject[] _enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in _enemies)
            {
                // Enemies with a renderer count only if visible from the main camera; the others
                // must lie between 5 behind and 16 ahead of this object in x, and between -5 and 5
                // in y.
                if (enemy.GetComponent<Renderer>() != null)
                {
                    if (!enemy.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
                        continue;    
                }
                else
                {
                    if (enemy.transform.position.x < transform.position.x - 5)
                        continue;
                    if (enemy.transform.position.x > transform.position.x + 16)
                        continue;
                    if (enemy.transform.position.y > 5)
                        continue;
                    if (enemy.transform.position.y < -5)
                        continue;                   
                }
                // Squared distance keeps the same ordering without a square root.
                float distanceToEnemy = (transform.position - enemy.transform.position).sqrMagnitude;

                // When the current pick is more than 0.5 behind the player and this enemy is more
                // than 0.5 ahead, the running best is reset so this enemy wins. Example with the
                // player at x 0: a pick at x -1 with squared distance 1 loses to an enemy at x 3
                // with squared distance 9.
                if (nearestEnemy != null)
                {
                    if (nearestEnemy.transform.position.x < objPlayer.transform.position.x - 0.5f)
                    {
                        if (enemy.transform.position.x > objPlayer.transform.position.x + 0.5f)
                            nearestDistance = Mathf.Infinity;       // Don't want to jump ahead of the player
                    }
                }

                if (distanceToEnemy < nearestDistance)
                {
                    nearestDistance = distanceToEnemy;
                    nearestEnemy = enemy;
                }
            }

            if (nearestEnemy != null)
            {
                nearestEnemyLocked = true;
                appliedDamage = false;
                // Only one Disengage is scheduled per burst; a lock ends the burst 0.6 seconds
                // later.
                if (invokedDisengage == false)
                {
                    invokedDisengage = true;
                    Invoke("Disengage", 0.6f);
                }   
            }
        }
        if (nearestEnemy != null)
        {
            // Refreshed while the enemy exists; if it is destroyed, the last position is kept and
            // the line keeps pointing there until Disengage.
            nearestEnemyPosition = nearestEnemy.transform.position;
            if (!appliedDamage)
                ApplyDamage(nearestEnemy);
        }
        // Vector2.zero stands for no target yet.
        if (nearestEnemyPosition != Vector2.zero)
        {
            _wayPoints = GetPoints(nearestEnemyPosition);

            if (!displayingFireEmit)
                lazerFireEmit.SetActive(true);

            // The emitter sits on the last curve point, the enemy end.
            lazerFireEmit.transform.localPosition = _wayPoints[_wayPoints.Count-1];
            lineRenderer.SetVertexCount(_wayPoints.Count);
            for (int i = 0; i < _wayPoints.Count; i++)
            {
                lineRenderer.SetPosition(i, _wayPoints[i]);
            }
        }
        else
        {
            // With no target found, the burst ends after 0.25 seconds instead of 0.6.
            if (invokedDisengage == false)
            {
                invokedDisengage = true;
                Invoke("Disengage", 0.25f);
            }
        }
	}

    void Disengage()
    {
        lazerEnabled = false; 
        // Collapses the line to a single point so nothing shows between bursts.
        lineRenderer.SetVertexCount(1);
        lineRenderer.SetPosition(0, new Vector2(0, 0));
        // After the third burst the listeners are told the cycle is done; earlier bursts chain
        // straight into the next one.
        if (sequencesProcessed >= sequencesToProcess)
        {
            if (LazerComplete != null)
                LazerComplete();
        }
        else
            ProcessEngage();
    }

    void ApplyDamage(GameObject enemy)
    {
        // Set first so the FixedUpdate check spawns the pair only once per burst.
        appliedDamage = true;
        // Invisible bullet contains the appropriate script
        Instantiate(invisibleBendyPlayerBullet, enemy.transform.position, Quaternion.identity);
        Instantiate(invisibleBendyPlayerBullet, enemy.transform.position, Quaternion.identity);
    }

    List<Vector2> GetPoints(Vector2 destination)
    {
        float xDifference = (destination.x - objPlayer.transform.position.x);
        float yDifference = (destination.y - objPlayer.transform.position.y);
        float wayPointOneXOffset;
        float wayPointOneYOffset;
        float wayPointTwoXOffset;
        float wayPointTwoYOffset;

        // The first bend sits lazerDelta of the horizontal gap away from the start, at least 2
        // units, toward the target; the second sits the same amount short of the target. Example,
        // target at (10, 3) from the player with lazerDelta 0.5: xDelta is 5, giving the points
        // (0, -0.1), (5, -2), (5, 5) and (10, 3).
        float xDelta = Mathf.Abs(xDifference * lazerDelta);
        if (xDelta < 2)
            xDelta = 2;

        if (xDifference > 0)
        {
            wayPointOneXOffset = xDelta;
            wayPointTwoXOffset = xDifference - xDelta;
        }
        else
        {
            wayPointOneXOffset = -xDelta;
            wayPointTwoXOffset = xDifference + xDelta;
        }

        // Vertically, the first bend swings 2 units away from the target and the second 2 units
        // past it. Example, target at (1, -3): xDelta clamps to 2, giving bends (2, 2) and (-1,
        // -5).
        if (yDifference > 0)
        {
            wayPointOneYOffset = -2;
            wayPointTwoYOffset = yDifference + 2;
        }
        else
        {
            wayPointOneYOffset = 2;
            wayPointTwoYOffset = yDifference - 2;
        }

        // Points are relative to the player, where this object sits; Helper.GetCubezPoints
        // receives the start, both bends, the end and 0.0625.
        List<Vector2> wayPoints = Helper.GetCubezPoints(new Vector2(0, -0.1f), new Vector2(wayPointOneXOffset, wayPointOneYOffset), new Vector2(wayPointTwoXOffset, wayPointTwoYOffset), new Vector2(xDifference, yDifference), 0.0625f);
        return wayPoints;
    }
}
