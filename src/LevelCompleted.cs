/*
 * Posts one LevelCompleted notification, carrying parameter, the first time a collider tagged
 * MainCameraTrigger enters this trigger.
 */
using UnityEngine;

public class LevelCompleted : MonoBehaviour {
    private bool notified = false;
    public string parameter = string.Empty;
    void OnTriggerEnter2D(Collider2D col)
    { 
      if (!notified && col.tag == "MainCameraTrigger")
        {
            notified = true;
            NotificationCenter.DefaultCenter().PostNotification(this, "LevelCompleted",parameter);
        }
    }
}
