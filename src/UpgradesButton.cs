/*
 * The purchase button of the upgrades screen: it knows whether the player has enough coins.
 */
using UnityEngine;

public class UpgradesButton : MonoBehaviour
{
    public bool sufficientCredits;
}
