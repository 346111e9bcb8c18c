/*
 * The in-game message box. Show writes the message into its text label, with each '|' as a line
 * break, shows the box and, when autoClose is set, hides it again after closeTime seconds. A later
 * Show restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialogue : DialogueScreen
{
    public static MessageDialogue Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show(string message, bool autoClose, float closeTime)
    {
        SetChildrenActive(true);

        Text label = GetComponentInChildren<Text>(true);
        if (label != null)
        {
            label.text = message.Replace("|", "\n");
        }

        CancelInvoke("Close");
        if (autoClose)
        {
            Invoke("Close", closeTime);
        }
    }

    public override void Close()
    {
        CancelInvoke("Close");
        base.Close();
    }
}
