/*
 * Waits pauseTime seconds after start, then shows a fixed message through the shared message
 * dialogue.
 */
using UnityEngine;

public class TempAdScript : MonoBehaviour
{
    public float pauseTime = 1f;

	// Use this for initialization
	void Start ()
    {
        Invoke("DisplayMessage", pauseTime);
	}

    void DisplayMessage()
    {
        MessageDialogue.Instance.Show("Project G", false, 2.25f);
    }
}
