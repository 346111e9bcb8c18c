/*
 * Loads the named scene when any 2D collider enters this trigger.
 */
using UnityEngine;

public class TempReloadLevel : MonoBehaviour
{
    public string sceneToLoad;

    private void OnTriggerEnter2D(Collider2D col)
    {
        Application.LoadLevel( sceneToLoad );
    }
}
