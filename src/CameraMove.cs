/*
 * Scrolls the camera right at a fixed speed and halts it while any death message is outstanding.
 * Posted wait messages stop it, and matching release messages let it resume once none remain.
 */
using UnityEngine;
using System.Collections.Generic;


public class CameraMove : MonoBehaviour {

    public bool moveCamera;
    GameObject objPlayer;
    ShipController2D shipController;
    Vector3 playerStartPosition;
    public float speed = 0.2f;

    List<string> _deathMessages = new List<string>();

	void Start () {
		NotificationCenter.DefaultCenter().AddObserver(this, "WaitForDeathMessage");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReleaseDeathMessage");
	}
	
    public void MoveToPosition (Vector3 movePosition) {
        transform.position = movePosition;
    }

	void FixedUpdate () {
        if (GameManager.Instance.IsPaused && !GameManager.Instance.gameCompleted) {
            return;
        }
        if (moveCamera) {
            transform.Translate(new Vector2(1, 0) * speed * Time.deltaTime);
        }
    }

    void WaitForDeathMessage(Notification note) {
        _deathMessages.Add(note.data.ToString());
        moveCamera = false;
	}

    void ReleaseDeathMessage(Notification note) {
        // Removes every copy of the string, so after waits "A" and "B", releasing "A" keeps the
        // camera stopped until "B" is also released.
        _deathMessages.RemoveAll(t => t == note.data.ToString());
        if (_deathMessages.Count == 0) {
            moveCamera = true;
        }
    }
}
