/*
 * Moves the object to its parent's origin once, when it starts.
 */
using UnityEngine;

public class SetToZero : MonoBehaviour {
    // Use this for initialization
    void Start () {
        transform.localPosition = Vector3.zero;
    }
}
