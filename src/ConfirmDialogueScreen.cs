/*
 * A dialogue with a text label (DisplayDialogText) and a button that closes it. The label is one of
 * its children, so it can be found by name only once the dialogue is shown.
 */
using UnityEngine;

public class ConfirmDialogueScreen : DialogueScreen
{
    public static ConfirmDialogueScreen Instance;

    void Awake()
    {
        Instance = this;
    }
}
