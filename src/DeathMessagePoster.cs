/*
 * When the main camera's trigger reaches this object, it posts its wait messages and then its
 * release messages, once, and then destroys itself.
 */
using UnityEngine;

public class DeathMessagePoster : MonoBehaviour {

    public string[] waitDeathMessages;
    public string[] releaseDeathMessages;
    bool notified;
	
	void OnTriggerEnter2D (Collider2D col) {
		// Destroy finishes only at the end of the frame, so this flag stops any later trigger
		// before then from posting again.
		if (notified) {
			return;
		}
		if (col.tag == "MainCameraTrigger") {
			notified = true;
			// Send death messages
			if (waitDeathMessages.Length != 0) {
				foreach(string message in waitDeathMessages) {
					NotificationCenter.DefaultCenter().PostNotification (this, "WaitForDeathMessage", message);
				}
			}
			if (releaseDeathMessages.Length != 0) {
				foreach(string message in releaseDeathMessages) {
					NotificationCenter.DefaultCenter().PostNotification (this, "ReleaseDeathMessage", message);
				}
			}
			Destroy (gameObject);
		}
	}
}
