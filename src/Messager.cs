/*
 * Shows its message in the message dialogue once, for closeTime seconds, when the camera's trigger
 * reaches it, then destroys itself.
 */
using UnityEngine;

public class Messager : MonoBehaviour
{
    private bool notified;
    public string message;
    public float closeTime = 2.25f;

    private void OnTriggerEnter2D( Collider2D col )
    {
        if ( notified == false && col.tag == "MainCameraTrigger" )
        {
            notified = true;
            MessageDialogue.Instance.Show( message, true, this.closeTime );
            Destroy( gameObject );
        }
    }
}
