/*
 * A component that only stores a text note on its object.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    public string note;
}
