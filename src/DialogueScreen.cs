/*
 * The base of the screens that show and hide their children: the screen's component sits on an
 * always-active container, and Show and Close switch every child of it on or off.
 */
using UnityEngine;

public class DialogueScreen : MonoBehaviour
{
    public virtual void Show()
    {
        SetChildrenActive(true);
    }

    public virtual void Close()
    {
        SetChildrenActive(false);
    }

    protected void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
