/*
 * A dialogue with a text label (DisplayDialogText) and a button that closes it. The label is one of
 * its children, so it can be found by name only once the dialogue is shown.
 */
using UnityEngine;

public class ConfirmDialogueScreen : MonoBehaviour
{
    public static ConfirmDialogueScreen Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        SetChildrenActive(true);
    }

    public void Close()
    {
        SetChildrenActive(false);
    }

    private void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
