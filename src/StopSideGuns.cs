/*
 * The first time the camera trigger touches this object, it posts a stop-bonus-side-guns
 * notification and removes itself.
 */
using UnityEngine;

public class StopSideGuns : MonoBehaviour
{
    bool notified;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!notified && col.tag == "MainCameraTrigger")
        {
            notified = true;

            NotificationCenter.DefaultCenter().PostNotification(this, "StopBonusSideGuns");

            Destroy(this.gameObject);
        }
    }
}
