/*
 * Holds a split count and a destination transform, and has no behaviour of its own.
 */
using UnityEngine;

public class ImageSplitter : MonoBehaviour
{
    public int splitCount;
    public Transform destination;
}
