/*
 * Plays a set of transitional objects together: TriggerGroupTransition shows them at once and plays
 * them in; TriggerGroupFadeOut plays them out and hides each one when its fade ends.
 */
using TransitionalObjects;
using UnityEngine;

public class TransitionGroup : MonoBehaviour
{
    public TransitionalObject[] transitionalObjects;

    public void TriggerGroupTransition()
    {
        if (transitionalObjects == null) return;

        foreach (TransitionalObject transitionalObject in transitionalObjects)
        {
            if (transitionalObject == null) continue;
            transitionalObject.gameObject.SetActive(true);
            transitionalObject.TriggerTransition();
        }
    }

    public void TriggerGroupFadeOut()
    {
        if (transitionalObjects == null) return;

        foreach (TransitionalObject transitionalObject in transitionalObjects)
        {
            if (transitionalObject == null) continue;
            transitionalObject.TriggerFadeOut(true);
        }
    }
}
